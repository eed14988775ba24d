/*
 * Models a supply request: who asked and when, the decision, request and delivery states,
 * priority, managing service and store, and the amount delivered. A request can be charged to a
 * work order, repair order, task or asset, each by optional key. On the asset side it also records
 * the assignment, owner, service and budget-owner keys. Navigation properties are kept out of JSON
 * and data-contract output, so serializing a request sends only keys.
 */
using Dalrozo.Data.Models.Commun;
using System;
using Dalrozo.Data.Models.Ressources;
using Dalrozo.Data.Models.Interventions;
using Dalrozo.Data.Models.ParcAuto;
using Dalrozo.Data.Models.Patrimoine;
using Dalrozo.Data.Models.Achats;
using Newtonsoft.Json;
using System.Runtime.Serialization;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Dalrozo.Data.Models.Magasins
{
    public class DemandeFourniture : BonEtatTravauxEntity, ISupportLog, IKey
    {
        #region Proprietes

        [Required]
        public DateTime DateDemande { get; set; }

        [MaxLength(100)]
        public string Objet { get; set; }

        [Required]
        public EtatDemande EtatDemande { get; set; }

        [Required]
        public EtatLivraison EtatLivraison { get; set; }

        [MaxLength(255)]
        public string Demandeur { get; set; }

        public DateTime? DateDecision { get; set; }

        [MaxLength(100)]
        public string CommentaireDecision { get; set; }

        [Required]
        public TypeDFO TypeDFO { get; set; }

        [Required]
        public TypeVentil TypeVentil { get; set; }

        /// <summary>
        /// Stored as a field, not computed here from the request lines.
        /// </summary>
        [Required]
        public decimal MontantLivre { get; set; }

        public int? PrioriteId { get; set; }
        [JsonIgnore]
        [IgnoreDataMember]
        public virtual Priorite Priorite { get; set; }

        public int? ServiceGestionnaireId { get; set; }
        [JsonIgnore]
        [IgnoreDataMember]
        public virtual Tiers ServiceGestionnaire { get; set; }

        [Required]
        public bool DemandeParMessagerie { get; set; }

        [Required]
        public bool SuiviDemande { get; set; }

        public int? MagasinierId { get; set; }

        public int? TiersDemandeurId { get; set; }
        public virtual Tiers TiersDemandeur { get; set; }

        public int? BonDeTravauxId { get; set; }
        [JsonIgnore]
        [IgnoreDataMember]
        public virtual BonDeTravaux BonDeTravaux { get; set; }

        public int? OrdreDeReparationId { get; set; }
        [JsonIgnore]
        [IgnoreDataMember]
        public virtual OrdreDeReparation OrdreDeReparation { get; set; }

        public int? TacheId { get; set; }
        [JsonIgnore]
        [IgnoreDataMember]
        public virtual Tache Tache { get; set; }

        /// <summary>
        /// Nullable, so a request with no asset can leave both this and PatrimoineId null.
        /// </summary>
        public TypePatrimoine? TypePatrimoine { get; set; }

        public int? PatrimoineId { get; set; }
        [JsonIgnore]
        [IgnoreDataMember]
        public virtual Patrimoine.Patrimoine Patrimoine { get; set; }

        public int? PatrimoineAffectationId { get; set; }
        [JsonIgnore]
        [IgnoreDataMember]
        public virtual PatrimoineAffectation PatrimoineAffectation { get; set; }

        public int? ProprietairePatrimoineId { get; set; }
        [JsonIgnore]
        [IgnoreDataMember]
        public virtual Tiers ProprietairePatrimoine { get; set; }

        public int? ServicePatrimoineId { get; set; }
        [JsonIgnore]
        [IgnoreDataMember]
        public virtual Tiers ServicePatrimoine { get; set; }

        /// <summary>
        /// Only the key is kept for the budget owner; no navigation property is declared.
        /// </summary>
        public int? ProprietaireBudgetPatrimoineId { get; set; }

        public int? MagasinId { get; set; }
        [JsonIgnore]
        [IgnoreDataMember]
        public virtual Magasin Magasin { get; set; }

        public DateTime? DateSouhaitee { get; set; }


        /// <summary>
        /// These members are reachable only through ISupportLog, and NotMapped keeps them out of
        /// the table. They expose DateDemande, Id, the inherited Numero and Objet, and Valeur is
        /// always null.
        /// </summary>
        [NotMapped]
        DateTime? ISupportLog.DateSaisie => DateDemande;
        [NotMapped]
        string ISupportLog.EntityId => Id.ToString();
        [NotMapped]
        string ISupportLog.Code => this.Numero;
        [NotMapped]
        string ISupportLog.Libelle => this.Objet;
        [NotMapped]
        string ISupportLog.Valeur => null;
        #endregion
    }
}
