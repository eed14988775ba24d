/*
 * Notification rule for one control model. It holds an optional role id, an optional observer
 * agent, the days and counter units of advance notice, optional reminder intervals in days or
 * counter units, and an active flag.
 */
using Dalrozo.Data.Models.Ressources;
using Newtonsoft.Json;
using System.ComponentModel.DataAnnotations;

namespace Dalrozo.Data.Models.Patrimoine
{
    public class RoleTiersAlerteControle : Entity
    {
        [Required]
        public int ModeleControleId { get; set; }

        [JsonIgnore]
        public virtual ModeleControle ModeleControle { get; set; }

        public int? RoleTiersId { get; set; }

        public int? TiersObservateurId { get; set; }

        [JsonIgnore]
        public virtual Agent TiersObservateur { get; set; }

        [Required]
        public int NbJoursAnticipationAlerte { get; set; }

        [Required]
        public int CompteurAnticipationAlerte { get; set; }

        public int? NbJoursRappelAlerte { get; set; }

        public int? CompteurRappelAlerte { get; set; }

        public bool Actif { get; set; }
    }
}
