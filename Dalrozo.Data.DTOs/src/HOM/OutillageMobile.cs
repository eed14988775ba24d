/*
 * Mobile form of Outillage, adding nothing to PatrimoineMobile.
 */
using Dalrozo.Data.DTOs.Patrimoine;
using Dalrozo.Data.Models.HOM;
using AutoMapper;

namespace Dalrozo.Data.DTOs.HOM
{
    [AutoMapper(typeof(Outillage))]
    public class OutillageMobile : PatrimoineMobile
    {
    }
}
