using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;
using Dalrozo.Data.Models.Commun;
using Dalrozo.Data.Models.Patrimoine;
using Dalrozo.Data.Models.References;
using Dalrozo.Data.Models.Ressources;

namespace Dalrozo.Data.Models.ParcAuto
{
    /// <summary>
    /// Repair order on a vehicle, tied to the vehicle assignment in force, with its hours and
    /// supplies.
    /// </summary>
    public class OrdreDeReparation : BonHeureEntity, ISupportLog, IKey
    {
        #region Proprietes

        public string Objet { get; set; }
        public string Description { get; set; }

        public EtatDemande EtatDemande { get; set; } = EtatDemande.Aucun;

        public DateTime DateOR { get; set; }
        public DateTime? DateEntree { get; set; }
        public DateTime? DateProgrammee { get; set; }
        public DateTime? DateProgrammeeFin { get; set; }

        /// <summary>
        /// Vehicle counter reading recorded on the order.
        /// </summary>
        public int Compteur { get; set; }

        /// <summary>
        /// Not nullable: a repair order always has an executing service.
        /// </summary>
        public int ServiceExecutantId { get; set; }
        public virtual Tiers ServiceExecutant { get; set; }

        /// <summary>
        /// Main vehicle of the order; Vehicules holds the intervention links.
        /// </summary>
        public int VehiculeId { get; set; }
        public virtual Vehicule Vehicule { get; set; }

        public int PatrimoineAffectationId { get; set; }
        public virtual PatrimoineAffectation PatrimoineAffectation { get; set; }

        public int? NatureActiviteId { get; set; }
        public virtual NatureActivite NatureActivite { get; set; }

        public int? MaitreDOeuvreId { get; set; }
        public virtual Tiers MaitreDOeuvre { get; set; }

        public int? PrioriteId { get; set; }
        public virtual Priorite Priorite { get; set; }

        /// <summary>
        /// Owner, service and contact codes are kept as plain values, with no navigation.
        /// </summary>
        public int? CodeTiersProprietaireDuPatrimoine { get; set; }
        public int? CodeTiersServiceDuPatrimoine { get; set; }
        public int? TiersContactId { get; set; }

        public decimal TempsEstime { get; set; }
        public decimal MontantPrestations { get; set; }
        public bool DemandeParMessagerie { get; set; }
        public bool SuiviDemande { get; set; }
        public short CodeProgrammation { get; set; }

        /// <summary>
        /// Whether the vehicle is available.
        /// </summary>
        public bool fVehDispo { get; set; }

        public virtual ICollection<InterventionPatrimoine> Vehicules { get; set; }

        #endregion

        #region ISupportLog

        /// <summary>
        /// Logged under the order date with its number as code, like a work order.
        /// </summary>
        [NotMapped]
        DateTime? ISupportLog.DateSaisie => DateOR;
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
