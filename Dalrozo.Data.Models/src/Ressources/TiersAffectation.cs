using Newtonsoft.Json;
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace Dalrozo.Data.Models.Ressources
{
    /// <summary>
    /// Dated posting of a third party under a parent; Tiers.AffectationCourante picks one of these
    /// per third party.
    /// </summary>
    public class TiersAffectation : Entity
    {
        
        [Required]
        public int TiersId { get; set; }

        /// <summary>
        /// Service ou tiers où l'on est muté.<br />
        /// 'null' si l'on est au sommet de la hiérarchie des tiers.<br />
        /// </summary>
        public int? TiersPereId { get; set; }

        /// <summary>
        /// Date de début d'application de l'affectation
        /// </summary>
        public DateTime DateDeDebut { get; set; }

        /// <summary>
        /// Date de fin d'application de l'affectation
        /// </summary>
        public DateTime? DateDeFin { get; set; }

        /// <summary>
        /// Le code complet du tiers avec tous les codes de ses parents concaténés.<br />
        /// [A CONSERVER], est vérifié par URG.<br />
        /// </summary>
        private string _codeComplet;

        /// <summary>
        /// A value set on the row wins; when unset, the getter falls back to the live computation
        /// on Tiers, which throws if Tiers is not loaded.
        /// </summary>
        [Required]
        public string CodeComplet { get { return _codeComplet ?? Tiers.CodeComplet; } set { _codeComplet = value; } }

        /// <summary>
        /// Le niveau de profondeur du Tiers.<br />
        /// [A CONSERVER], est vérifié par URG.<br />
        /// </summary>
        private int? _niveau;
        /// <summary>
        /// Same fallback as CodeComplet: the stored level, otherwise Tiers.Niveau, which needs
        /// Tiers to be loaded.
        /// </summary>
        [Required]
        public int Niveau { get { return _niveau ?? Tiers.Niveau; } set { _niveau = value; } }

        /// <summary>
        /// Required navigation; the fallbacks above dereference it without a null check.
        /// </summary>
        [Required]
        public virtual Tiers Tiers { get; set; }

        /// <summary>
        /// Pas de WS => direction, service, groupe de travail.
        /// </summary>
        [JsonIgnore]
        [IgnoreDataMember]
        public virtual Tiers TiersPere { get; set; }

        /// <summary>
        /// Identifier of the assignment in the HR referential, which the QUARITO synchronisation
        /// (MAJCodeCompletTiers) matches against the CODECOMPLEXE of the child assignments. No
        /// column holds it: it is not mapped, so it stays null unless set in memory.
        /// </summary>
        [NotMapped]
        [JsonIgnore]
        [IgnoreDataMember]
        public string ID_3E { get; set; }

        /// <summary>
        /// Identifier of the parent assignment in the HR referential (see ID_3E); not mapped either.
        /// </summary>
        [NotMapped]
        [JsonIgnore]
        [IgnoreDataMember]
        public string CODECOMPLEXE { get; set; }

    }
}
