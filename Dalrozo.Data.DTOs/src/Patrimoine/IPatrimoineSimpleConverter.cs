using AutoMapper;

namespace Dalrozo.Data.DTOs.Patrimoine
{
    /// <summary>
    /// Converts an asset to its simple form.
    /// </summary>
    public interface IPatrimoineSimpleConverter : ITypeConverter<Models.Patrimoine.Patrimoine, PatrimoineSimple>
    {
    }
}
