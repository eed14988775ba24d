using Dalrozo.Data.Models.Budget;
using Dalrozo.Data.Models.Interventions;
using Dalrozo.Data.Models.Magasins;
using Dalrozo.Data.Models.ParcAuto;
using Dalrozo.Data.Models.Ressources;
using System.Runtime.Serialization;
using Newtonsoft.Json;
using Dalrozo.Data.Models.Patrimoine;

namespace Dalrozo.Data.Models.Achats
{
    /// <summary>
    /// Ventilation de la ligne de commande
    /// </summary>
    public class CommandeVentilLigne : Entity
    {
        /// <summary>
        /// Id ligne de commande
        /// </summary>
        public int CommandeLigneId { get; set; }

        /// <summary>
        /// Ligne de commande
        /// </summary>
        [IgnoreDataMember]
        [JsonIgnore]
        public virtual CommandeLigne CommandeLigne { get; set; }

        /// <summary>
        /// Id ligne de demande de fourniture
        /// </summary>
        public int? DemandeFournitureLigneId { get; set; }

        /// <summary>
        /// Ligne de demande de fourniture
        /// </summary>
        [IgnoreDataMember]
        [JsonIgnore]
        public virtual DemandeFournitureLigne DemandeFournitureLigne { get; set; }

        /// <summary>
        /// Id du bon de travaux
        /// </summary>
        public int? BonDeTravauxId { get; set; }

        /// <summary>
        /// Bon de travaux
        /// </summary>
        [IgnoreDataMember]
        [JsonIgnore]
        public virtual BonDeTravaux BonDeTravaux { get; set; }

        /// <summary>
        /// Id de l'intervention
        /// </summary>
        public int? InterventionId { get; set; }
        /// <summary>
        /// Intervention
        /// </summary>
        [IgnoreDataMember]
        [JsonIgnore]
        public virtual Intervention Intervention { get; set; }

        /// <summary>
        /// Id de l'ordre de reparation
        /// </summary>
        public int? OrdreDeReparationId { get; set; }
        /// <summary>
        /// Ordre de reparation
        /// </summary>
        [IgnoreDataMember]
        [JsonIgnore]
        public virtual OrdreDeReparation OrdreDeReparation { get; set; }

        /// <summary>
        /// Id de la tache
        /// </summary>
        public int? TacheId { get; set; }
        /// <summary>
        /// Tâche
        /// </summary>
        [IgnoreDataMember]
        [JsonIgnore]
        public virtual Tache Tache { get; set; }

        /// <summary>
        /// Id patrimoine sur lequel les travaux seront imputés
        /// </summary>
        public int? PatrimoineId { get; set; }

        /// <summary>
        /// Patrimoine sur lequel les travaux seront imputés
        /// </summary>
        [IgnoreDataMember]
        [JsonIgnore]
        public virtual Patrimoine.Patrimoine Patrimoine { get; set; }

        /// <summary>
        /// Id tiers demandeur sur lequel les travaux seront imputés
        /// </summary>
        public int? TiersDemandeurId { get; set; }

        /// <summary>
        ///  tiers demandeur sur lequel les travaux seront imputés
        /// </summary>
        [IgnoreDataMember]
        [JsonIgnore]
        public virtual Tiers TiersDemandeur { get; set; }

        /// <summary>
        /// Quantité commandée
        /// </summary>
        public decimal QuantiteCommandee { get; set; }

        /// <summary>
        /// Id du budget réel
        /// </summary>
        public int? BudgetReelId { get; set; }

        /// <summary>
        /// Budget réel
        /// </summary>
        public virtual BudgetReel BudgetReel { get; set; }

        /// <summary>
        /// Id Budget ordre
        /// </summary>
        public int? BudgetOrdreId { get; set; }

        /// <summary>
        /// Budget d'ordre
        /// </summary>
        public virtual BudgetOrdre BudgetOrdre { get; set; }

        /// <summary>
        /// Id du magasin
        /// </summary>
        public int? MagasinId { get; set; }

        /// <summary>
        /// Magasin
        /// </summary>
        [IgnoreDataMember]
        [JsonIgnore]
        public virtual Magasin Magasin { get; set; }

    }
}
