/*
 * Mobile form of Materiel, adding nothing to PatrimoineMobile.
 */
using Dalrozo.Data.DTOs.Patrimoine;
using Dalrozo.Data.Models.Commun;
using Dalrozo.Data.Models.HOM;
using AutoMapper;

namespace Dalrozo.Data.DTOs.HOM
{
    [AutoMapper(typeof(Materiel))]
    public class MaterielMobile : PatrimoineMobile
    {
    }
}
