/*
 * Site asset adding no members, one of PatrimoineMobile's known types.
 */
using Dalrozo.Data.Models.Patrimoine;

namespace Dalrozo.Data.DTOs.Patrimoine
{
    [AutoMapper(typeof(Site))]
    public class SiteMobile : PatrimoineMobile
    {
    }
}
