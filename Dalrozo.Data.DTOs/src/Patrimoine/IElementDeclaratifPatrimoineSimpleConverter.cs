using AutoMapper;
using Dalrozo.Data.Models.Patrimoine;

namespace Dalrozo.Data.DTOs.Patrimoine
{
    /// <summary>
    /// Converts a declarative element to its simple form.
    /// </summary>
    public interface IElementDeclaratifPatrimoineSimpleConverter : ITypeConverter<ElementDeclaratifPatrimoine, ElementDeclaratifPatrimoineSimple>
    {
    }
}
