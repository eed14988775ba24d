using AutoMapper;
using Dalrozo.Data.Models.Patrimoine;

namespace Dalrozo.Data.DTOs.Patrimoine
{
    /// <summary>
    /// Builds a declarative element from its mobile copy.
    /// </summary>
    public interface IElementDeclaratifPatrimoineMobileTypeConverter : ITypeConverter<PatrimoineMobile, ElementDeclaratifPatrimoine>
    {
    }
}
