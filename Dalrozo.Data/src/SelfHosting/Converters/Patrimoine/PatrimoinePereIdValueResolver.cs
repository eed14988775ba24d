/*
 * AutoMapper resolver giving the parent patrimony id taken from the current assignment, or null
 * when there is none.
 */
using Dalrozo.Data.DTOs.Patrimoine;
using Dalrozo.Data.Models.Patrimoine;
using AutoMapper;

namespace Dalrozo.Data.SelfHosting.Converters.Patrimoine
{
    public class PatrimoinePereIdValueResolver : IPatrimoinePereIdValueResolver
    {
        public int? Resolve(Models.Patrimoine.Patrimoine source,
            PatrimoineMobile destination,
            int? destMember,
            ResolutionContext context)
        {
            return source.AffectationCourante?.PatrimoinePereId;
        }
    }
}
