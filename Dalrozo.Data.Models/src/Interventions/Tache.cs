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
    /// Task with its hours, vehicles, supplies and covered equipment; subclasses fix the task type.
    /// </summary>
    public class Tache : BonHeureEntity, ISupportLog, IKey
    {
        #region Proprietes

        /// <summary>
        /// Not stored. A plain task, one that is none of the building, green-space or street-works
        /// subclasses, is an administrative task; each subclass overrides this with its own type.
        /// </summary>
        public virtual TypeTache TypeTache => TypeTache.Administrative;

        public int? ServiceExecutantId { get; set; }
        public virtual Tiers ServiceExecutant { get; set; }

        public int? TypeActiviteId { get; set; }
        public virtual TypeActivite TypeActivite { get; set; }

        public int? NatureActiviteId { get; set; }
        public virtual NatureActivite NatureActivite { get; set; }

        public string Objet { get; set; }
        public string Observations { get; set; }
        public DateTime Date { get; set; }

        /// <summary>
        /// Equipment covered by the task.
        /// </summary>
        public virtual ICollection<InterventionPatrimoine> Equipements { get; set; }

        #endregion

        #region ISupportLog

        /// <summary>
        /// Logged under the task date with its number as code, like a work order.
        /// </summary>
        [NotMapped]
        DateTime? ISupportLog.DateSaisie => Date;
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
