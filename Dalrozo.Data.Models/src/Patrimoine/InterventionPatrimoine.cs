using Newtonsoft.Json;
using System.Collections.Generic;
using System.Linq;

namespace Dalrozo.Data.Models.Patrimoine
{
    /// <summary>
    /// Impact of an intervention on one asset or one assignment. Repartition defaults to 1 so that
    /// a lone impact carries the whole intervention.
    /// </summary>
    public class InterventionPatrimoine : Entity
    {
        public InterventionPatrimoine()
        {
            Repartition = 1;
        }

        #region Propriétés

        public int? PatrimoineId { get; set; }

        [JsonIgnore]
        public virtual Patrimoine Patrimoine { get; set; }
        public int? PatrimoineAffectationId { get; set; }

        [JsonIgnore]
        public virtual PatrimoineAffectation PatrimoineAffectation { get; set; }

        public int? InterventionId { get; set; }

        /// <summary>
        /// En cas de facturation, l'ordre de dépense principal
        /// </summary>
        public int? OrdreDeReparationId { get; set; }

        public int? TacheId { get; set; }

        /// <summary>
        /// Le pourcentage que représente l'impact parmi les autres impact de l'intervention.</summary>
        public decimal Repartition { get; set; }

        /// <summary>
        /// Clé étrangère au propriétaire patrimoine (commun concentrateur)
        /// </summary>
        public int? ProprietairePatrimoineId { get; set; }

        /// <summary>
        /// Clé étrangère au service patrimoine (commun concentrateur)
        /// </summary>
        public int? ServicePatrimoineId { get; set; }

        /// <summary>
        /// Clé étrangère au budget du propriétaire patrimoine
        /// </summary>
        public int? ProprietaireBudgetPatrimoineId { get; set; }

        /// <summary>
        /// First inspection of the impact, or null when none is loaded. Which one comes first
        /// depends on the collection's order.
        /// </summary>
        public InterventionControle Controle
        {
            get
            {

                if (Controles != null)
                {
                    return Controles.FirstOrDefault();
                }
                return null;
            }
        }

        /// <summary>
        /// L'ordre de l'impact dans la liste des impacts de l'intervention
        /// </summary>
        public int? Ordre { get; set; }
        #endregion

        #region Propriétés de navigation

        public virtual ICollection<InterventionControle> Controles { get; set; }

        #endregion
    }
}
