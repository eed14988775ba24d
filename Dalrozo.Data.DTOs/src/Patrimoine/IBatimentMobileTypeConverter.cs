using AutoMapper;

namespace Dalrozo.Data.DTOs.Patrimoine
{
    /// <summary>
    /// Builds a building from its mobile copy.
    /// </summary>
    public interface IBatimentMobileTypeConverter : ITypeConverter<BatimentMobile, Models.Patrimoine.Batiment>
    {
    }
}
