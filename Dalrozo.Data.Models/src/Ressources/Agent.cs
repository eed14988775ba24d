using Dalrozo.Data.Models.References;
using Newtonsoft.Json;
using System;
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace Dalrozo.Data.Models.Ressources
{
    /// <summary>
    /// Agent travaillant pour un tiers.
    /// </summary>
    public class Agent : Tiers
    { 
        /// <summary>
        /// Salaire brut horaire de l'agent
        /// </summary>
        [Required]
        public decimal TauxHoraire { get; set; }

        /// <summary>
        /// Qualification professionnelle de l'agent
        /// </summary>
        [Required]
        public int QualificationId { get; set; }

        /// <summary>
        /// Catégorie (semaine ou job) de l'agent
        /// </summary>
        public int? CategorieId { get; set; }

        /// <summary>
        /// Spécialité particulière pour l'agent
        /// </summary>
        public string Specialite { get; set; }

        /// <summary>
        /// Indice (échelon) de l'agent
        /// </summary>
        public string Indice { get; set; }

        /// <summary>
        /// Droit à l'habillement (60.40 € pour les personels techniques en 2021)
        /// </summary>
        [Required]
        public decimal DroitHabillement { get; set; }

        /// <summary>
        /// Droit à l'outillage (50.00 € pour les électriciens en 2021)
        /// </summary>
        [Required]
        public decimal DroitOutillage { get; set; }

        /// <summary>
        /// Droit au matériel (60.00 € pour les électriciens en 2021)
        /// </summary>
        [Required]
        public decimal DroitMateriel { get; set; }

        /// <summary>
        /// Date de l'embauche
        /// </summary>
        public DateTime? DateEmbauche { get; set; }

        /// <summary>
        /// Date de fin du contrat de travail
        /// </summary>
        public DateTime? DateContrat { get; set; }

        /// <summary>
        /// Date de fin de l'emploi
        /// </summary>
        public DateTime? DateDepart { get; set; }

        /// <summary>
        /// Motif du départ de l'agent
        /// </summary>
        public string MotifDepart { get; set; }

        /// <summary>
        /// Free text with no length limit set here.
        /// </summary>
        public string Observations { get; set; }

        /// <summary>
        /// Date de la dernière comparaison client / serveur
        /// </summary>
        [Required]
        public DateTime UpsizeTs { get; set; }

        /// <summary>
        /// Qualification de l'agent
        /// </summary>
        [JsonIgnore]
        [IgnoreDataMember]
        public virtual Qualification Qualification { get; set; }
    }
}
