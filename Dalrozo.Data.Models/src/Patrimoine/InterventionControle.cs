using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Runtime.Serialization;

namespace Dalrozo.Data.Models.Patrimoine
{
    /// <summary>
    /// One recorded execution of a control. It is attached to an intervention order and logged
    /// through ISupportLog.
    /// </summary>
    public class InterventionControle : Entity, ISupportLog, IKey
    {
        public int ControleId { get; set; }

        public virtual Controle Controle { get; set; }

        public DateTime Date { get; set; }

        /// <summary>
        /// Optional: the execution may be recorded without a state.
        /// </summary>
        public int? EtatControleId { get; set; }

        public virtual EtatControle EtatControle { get; set; }

        public string Commentaires { get; set; }

        /// <summary>
        /// Identifiant du bon d'intervention associé à l'entité. Soit le bon saisi dans le cadre du contrôle, soit un bon d'intervention auquel une intervention de controle a été ajoutée ponctuellement pour que le report d'intervention se fasse seul.
        /// </summary>
        public int InterventionPatrimoineId { get; set; }

        /// <summary>
        /// Bon d'intervention associé à l'entité. Soit le bon saisi dans le cadre du contrôle, soit un bon d'intervention auquel une intervention de controle a été ajoutée ponctuellement pour que le report d'intervention se fasse seul.
        /// </summary>
        [JsonIgnore, IgnoreDataMember]
        public virtual InterventionPatrimoine InterventionPatrimoine { get; set; }

        /// <summary>
        /// Counter reading at the time of the control, used for counter-based recurrences.
        /// </summary>
        public int? CompteurControle { get; set; }

        public virtual ICollection<InterventionControlePointAVerifier> PointsAVerifier { get; set; }

        #region ISupportLog

        [NotMapped]
        DateTime? ISupportLog.DateSaisie { get { return Date; } }

        [NotMapped]
        string ISupportLog.EntityId { get { return Id.ToString(); } }

        /// <summary>
        /// Code, label and value are always null, so log entries for this type carry only the date
        /// and the id.
        /// </summary>
        [NotMapped]
        string ISupportLog.Code { get { return null; } }

        [NotMapped]
        string ISupportLog.Libelle { get { return null; } }

        [NotMapped]
        string ISupportLog.Valeur { get { return null; } }
        #endregion

    }
}
