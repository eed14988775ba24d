/*
 * Abstract base for characteristic readings, linking one reading value by id and nested DTO. It
 * does not derive from DTO.
 */
using Dalrozo.Data.Models.Commun;
using AutoMapper;

namespace Dalrozo.Data.DTOs.Odata.Patrimoine
{
    [AutoMapper(typeof(ReleveCaracteristique))]
    public abstract class ReleveCaracteristiqueOdataDTO
    {
        public int ValeurCaracteristiqueReleveId { get; set; }
        public virtual ValeurCaracteristiqueReleveOdataDTO ValeurCaracteristiqueReleve { get; set; }
    }
}
