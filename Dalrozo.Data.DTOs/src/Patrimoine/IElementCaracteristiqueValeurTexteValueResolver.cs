using AutoMapper;
using Dalrozo.Data.Models.Patrimoine;

namespace Dalrozo.Data.DTOs.Patrimoine
{
    /// <summary>
    /// Gives the text of a declarative element's characteristic value.
    /// </summary>
    public interface IElementCaracteristiqueValeurTexteValueResolver : IValueResolver<ElementDeclaratifPatrimoineValeurCaracteristique, ElementValeurCaracteristiqueMobile, string>
    {
    }
}
