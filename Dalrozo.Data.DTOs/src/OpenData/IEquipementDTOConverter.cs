using AutoMapper;

namespace Dalrozo.Data.DTOs.OpenData
{
    /// <summary>
    /// Converts an asset to its open-data entry.
    /// </summary>
    public interface IEquipementDTOConverter : ITypeConverter<Models.Patrimoine.Patrimoine, EquipemenOdataDTO>
    {
    }
}
