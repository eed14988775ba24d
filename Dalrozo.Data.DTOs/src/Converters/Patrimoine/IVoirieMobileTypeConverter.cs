using AutoMapper;
using Dalrozo.Data.DTOs.Patrimoine;

namespace Dalrozo.Data.DTOs.Converters.Patrimoine
{
    /// <summary>
    /// Builds a road from its mobile copy.
    /// </summary>
    public interface IVoirieMobileTypeConverter : ITypeConverter<VoirieMobile, Models.Patrimoine.Voirie>
    {
    }
}
