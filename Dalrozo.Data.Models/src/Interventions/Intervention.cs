using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;
using Dalrozo.Data.Models.Commun;
using Dalrozo.Data.Models.Patrimoine;
using Dalrozo.Data.Models.References;
using Dalrozo.Data.Models.Ressources;

namespace Dalrozo.Data.Models.Interventions
{
    /// <summary>
    /// Work request on one or more assets, with its requester, its decision and its estimated and
    /// actual costs.
    /// </summary>
    public class Intervention : BonEtatTravauxEntity, ISupportLog, IKey
    {
        #region Proprietes

        public string Objet { get; set; }
        public string Description { get; set; }
        public string Lieu { get; set; }

        /// <summary>
        /// Main asset of the request; null when the request covers none or several assets.
        /// </summary>
        public int? EquipementId { get; set; }
        public TypePatrimoine? TypePatrimoine { get; set; }
        public int NombreDEquipements { get; set; }

        public DateTime DateDeLaDemande { get; set; }
        public EtatDemande EtatDemande { get; set; }
        public EtatDevis EtatDevis { get; set; }

        public int? TiersDemandeurId { get; set; }
        public virtual Tiers TiersDemandeur { get; set; }

        /// <summary>
        /// Free-text name of the person who asked, besides the requesting third party.
        /// </summary>
        public string Demandeur { get; set; }

        public int? TiersGestionnaireId { get; set; }
        public virtual Tiers TiersGestionnaire { get; set; }

        public int? NatureActiviteId { get; set; }
        public virtual NatureActivite NatureActivite { get; set; }

        public int? PrioriteId { get; set; }
        public virtual Priorite Priorite { get; set; }

        public int? ProjetId { get; set; }
        public virtual Projet Projet { get; set; }

        public bool InterventionPermanente { get; set; }
        public bool DemandeParMessagerie { get; set; }
        public bool SuiviDemande { get; set; }
        public bool EditerAccuseReception { get; set; }
        public bool TravauxImperatifs { get; set; }

        public string CommentaireDecision { get; set; }
        public DateTime? DateDeLaDecision { get; set; }

        /// <summary>
        /// Longitude in X and latitude in Y; both may be null.
        /// </summary>
        public decimal? CoordonneeX { get; set; }
        public decimal? CoordonneeY { get; set; }

        /// <summary>
        /// Estimated amounts, set apart from the actual amounts below so each cost category can be
        /// compared.
        /// </summary>
        public decimal MontantEstimeFournitures { get; set; }
        public decimal MontantEstimeMainDOeuvre { get; set; }
        public decimal MontantEstimeHeuresVehicule { get; set; }
        public decimal MontantEstimePrets { get; set; }
        public decimal MontantEstimePrestations { get; set; }

        public decimal MontantFournitures { get; set; }
        public decimal MontantMainDOeuvre { get; set; }
        public decimal MontantHeuresVehicule { get; set; }
        public decimal MontantPrets { get; set; }
        public decimal MontantPrestations { get; set; }

        /// <summary>
        /// Nullable: a request without any hour booked through its work orders has no total.
        /// </summary>
        public decimal? NombreDHeures { get; set; }

        /// <summary>
        /// Assets covered by the request.
        /// </summary>
        public virtual ICollection<InterventionPatrimoine> Equipements { get; set; }

        #endregion

        #region ISupportLog

        /// <summary>
        /// Logged under the request date with its number as code, like a work order.
        /// </summary>
        [NotMapped]
        DateTime? ISupportLog.DateSaisie => DateDeLaDemande;
        [NotMapped]
        string ISupportLog.EntityId => Id.ToString();
        [NotMapped]
        string ISupportLog.Code => this.Numero;
        [NotMapped]
        string ISupportLog.Libelle => null;
        [NotMapped]
        string ISupportLog.Valeur => null;

        #endregion
    }
}
