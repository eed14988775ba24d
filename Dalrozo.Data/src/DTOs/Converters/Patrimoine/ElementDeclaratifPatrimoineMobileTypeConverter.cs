/*
 * Specialises the generic PatrimoineMobileTypeConverter for ElementDeclaratifPatrimoine and
 * exposes it through its interface, adding no behaviour of its own.
 */
using Dalrozo.Data.DTOs.Patrimoine;
using Dalrozo.Data.Models.Patrimoine;
using AutoMapper;

namespace Dalrozo.Data.DTOs.Converters.Patrimoine
{
    public class ElementDeclaratifPatrimoineMobileTypeConverter : PatrimoineMobileTypeConverter<ElementDeclaratifPatrimoine>, IElementDeclaratifPatrimoineMobileTypeConverter
    {
    }
}
