/*
 * Mobile form of Habillement, adding nothing to PatrimoineMobile.
 */
using Dalrozo.Data.DTOs.Patrimoine;
using Dalrozo.Data.Models.HOM;
using AutoMapper;

namespace Dalrozo.Data.DTOs.HOM
{
    [AutoMapper(typeof(Habillement))]
    public class HabillementMobile : PatrimoineMobile
    {
    }
}
