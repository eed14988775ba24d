/*
 * Abstract layer between Equipement and concrete kinds such as EspaceVert. It adds addresses,
 * interventions and classifications and implements EquipementProxy. Interventions is excluded from
 * JSON and data contracts, while the other two collections serialize.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Dalrozo.Data.Models.Patrimoine
{
    public abstract class PatrimoineEquipement : Equipement, Ressources.Extendeds.EquipementProxy
    {
        #region Propriétés de navigation
        public virtual ICollection<PatrimoineAdresse> Adresses { get; set; }

        [JsonIgnore, IgnoreDataMember]
        public virtual ICollection<InterventionPatrimoine> Interventions { get; set; }

        public virtual ICollection<PatrimoineClassification> Classifications { get; set; }

        #endregion
    }
}
