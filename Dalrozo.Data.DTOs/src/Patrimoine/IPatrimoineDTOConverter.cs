using AutoMapper;

namespace Dalrozo.Data.DTOs.Patrimoine
{
    /// <summary>
    /// Converts an asset to its DTO.
    /// </summary>
    public interface IPatrimoineDTOConverter : ITypeConverter<Models.Patrimoine.Patrimoine, PatrimoineDTO>
    {
    }
}
