/*
 * Ties a selected list entry to a ValeurCaracteristiqueReleveOdataDTO through ReleveId and the
 * Releve navigation.
 */
using AutoMapper;

using Dalrozo.Data.DTOs.Odata.Patrimoine;
using Dalrozo.Data.Models.Commun;

namespace Dalrozo.Data.DTOs.Odata.Commun
{
    [AutoMapper(typeof(ValeurCaracteristiqueListeReleve))]
    public class ValeurCaracteristiqueListeReleveOdataDTO : ValeurCaracteristiqueListeOdataDTO
    {
        public int ReleveId { get; set; }

        public virtual ValeurCaracteristiqueReleveOdataDTO Releve { get; set; }
    }
}
