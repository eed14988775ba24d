using System;
using System.ComponentModel.DataAnnotations.Schema;
using Dalrozo.Data.Models.Interventions;
using Dalrozo.Data.Models.ParcAuto;
using Newtonsoft.Json;
using System.Runtime.Serialization;

namespace Dalrozo.Data.Models.Commun
{
    /// <summary>
    /// Base of an hour entry booked on a work order, a repair order or a task.
    /// </summary>
    public abstract class HeureEntity : Entity, ISupportLog, IKey
    {
        #region Proprietes

        public DateTime DateRealisation { get; set; }

        /// <summary>
        /// Decimal hours, e.g. 1.5 for ninety minutes.
        /// </summary>
        public decimal NbHeures { get; set; }

        public decimal NbHeuresPlanifiees { get; set; }

        public bool Facturable { get; set; }

        /// <summary>
        /// Cost of the entry; each kind of hour computes it from its own rates.
        /// </summary>
        public abstract decimal MontantTotal { get; protected set; }

        /// <summary>
        /// The three optional links let an entry hang off a work order, a repair order or a task.
        /// </summary>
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

        #endregion

        #region ISupportLog

        /// <summary>
        /// The log date is the date the work was done; there is no code, label or value.
        /// </summary>
        [NotMapped]
        DateTime? ISupportLog.DateSaisie => DateRealisation;
        [NotMapped]
        string ISupportLog.EntityId => Id.ToString();
        [NotMapped]
        string ISupportLog.Code => null;
        [NotMapped]
        string ISupportLog.Libelle => null;
        [NotMapped]
        string ISupportLog.Valeur => null;

        #endregion
    }
}
