/*
 * AutoMapper resolver giving the quantity shown on a patrimony's mobile DTO.
 */
using Dalrozo.Data.DTOs.Patrimoine;
using Dalrozo.Data.Models.Patrimoine;
using AutoMapper;

namespace Dalrozo.Data.SelfHosting.Converters.Patrimoine
{
    public class PatrimoineMobileQuantiteValueResolver : IPatrimoineMobileQuantiteValueResolver
    {
        public decimal Resolve(Models.Patrimoine.Patrimoine source,
            PatrimoineMobile destination,
            decimal destMember,
            ResolutionContext context)
        {
            // Without a current assignment the quantity defaults to 1.
            return source.AffectationCourante?.Quantite ?? 1;
        }
    }
}
