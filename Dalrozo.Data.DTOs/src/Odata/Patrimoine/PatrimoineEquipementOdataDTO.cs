/*
 * Abstract equipment DTO that adds address and classification link collections, plus an
 * intervention collection kept out of JSON and mapping.
 */
using Dalrozo.Data.Models.Patrimoine;
using AutoMapper;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace Dalrozo.Data.DTOs.Odata.Patrimoine
{
    public abstract class PatrimoineEquipementOdataDTO : EquipementOdataDTO
    {
        public virtual ICollection<PatrimoineAdresseOdataDTO> Adresses { get; set; }
        public virtual ICollection<PatrimoineClassificationOdataDTO> Classifications { get; set; }
        [JsonIgnore]
        [IgnoreMap]
        public virtual ICollection<InterventionPatrimoineOdataDTO> Interventions { get; set; }
    }
}
