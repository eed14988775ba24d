using AutoMapper;
using Dalrozo.Data.DTOs.Patrimoine;

namespace Dalrozo.Data.DTOs.Converters.Patrimoine
{
    /// <summary>
    /// Builds a green space from its mobile copy.
    /// </summary>
    public interface IEspaceVertMobileTypeConverter : ITypeConverter<EspaceVertMobile, Models.Patrimoine.EspaceVert>
    {
    }
}
