/*
 * Models one work order tied to an intervention: its executing service, activity type, priority,
 * planned and actual dates, progress, billing flags and the stock issue slips (BonsDeSortie) drawn
 * against it. Each int key sits beside a virtual navigation property, so a link can be set by key
 * without loading the related entity. The explicit ISupportLog members present the order to
 * logging code in a common shape without adding columns.
 */
using Dalrozo.Data.Models.Commun;
using Dalrozo.Data.Models.Magasins;
using Dalrozo.Data.Models.References;
using System;
using System.Collections.Generic;
using Dalrozo.Data.Models.Ressources;
using Newtonsoft.Json;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Dalrozo.Data.Models.Interventions
{
    public class BonDeTravaux : BonHeureEntity, ISupportLog, IKey
    {
        #region Proprietes

        public int? ServiceExecutantId { get; set; }
        public virtual Tiers ServiceExecutant { get; set; }

        public int InterventionId { get; set; }
        public virtual Intervention Intervention { get; set; }

        public int? TypeActiviteId { get; set; }
        public virtual TypeActivite TypeActivite { get; set; }

        /// <summary>
        /// Only the key is held for this link. No navigation property is declared, so the related
        /// record must be looked up separately.
        /// </summary>
        public int? MaitreDOeuvreId { get; set; }

        public decimal TempsEstime { get; set; }
        public string LocalisationDesTravaux { get; set; }
        public string NatureDesTravaux { get; set; }
        public string DescriptionDesTravaux { get; set; }
        public string Observations { get; set; }
        public DateTime DateDuBon { get; set; }
        public DateTime? DateDebutTravaux { get; set; }
        public DateTime? DateFinTravaux { get; set; }
        public DateTime? DateProgrammee { get; set; }
        public DateTime? DateProgrammeeFin { get; set; }
        public decimal AvancementDesTravaux { get; set; }
        public bool Reprogramme { get; set; }
        public TypeProgrammation TypeProgrammation { get; set; }

        public bool Facture { get; set; }

        /// <summary>
        /// Facturable is an Int16 while Facture is a bool, so it can hold more than two states. The
        /// code here gives no meaning to its values.
        /// </summary>
        public Int16 Facturable { get; set; }

        public short Ordre { get; set; }
        public int? PrioriteId { get; set; }
        public decimal? QteUniteTravaux { get; set; }
        
        public virtual Priorite Priorite { get; set; }

        public virtual ICollection<BonDeSortie> BonsDeSortie { get; set; }

        /// <summary>
        /// These members can only be reached through an ISupportLog reference, and NotMapped keeps
        /// them out of the table mapping. The log date is DateDuBon and the code is the inherited
        /// Numero. Libelle and Valeur are always null.
        /// </summary>
        [NotMapped]
        DateTime? ISupportLog.DateSaisie => DateDuBon;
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
