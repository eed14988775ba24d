using AutoMapper;
using Dalrozo.Data.Models.OpenData;

namespace Dalrozo.Data.DTOs.OpenData
{
    /// <summary>
    /// Converts a saved query to its catalogue entry.
    /// </summary>
    public interface ICatalogueDTOConverter : ITypeConverter<Requete, CatalogueOdataDTO>
    {
    }
}
