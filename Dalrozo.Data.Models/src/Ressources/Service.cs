using Dalrozo.Data.Models.References;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace Dalrozo.Data.Models.Ressources
{
    /// <summary>
    /// Service comptable (cela regroupe aussi les centres de travaux).<br />
    /// Champs correspondant au "BPM.Enumeration.Enumeration.TiersService".<br />
    /// Aucune modif sur les colonnes de la base.
    /// </summary>
    public class Service : Tiers
    {
        /// <summary>
        /// Activity types allowed for this service; loaded lazily through the virtual collection.
        /// </summary>
        public virtual ICollection<TypeActivite> TypesActivite { get; set; }

        /// <summary>
        /// taux horaire du service en général identique à celui des main d'oeuvre qui y travaille. (attention, convention AT bassin 2020 - 2022. Taux horaire du bassin hydraulique )
        /// </summary>
        [Required]
        public decimal TauxHoraire { get; set; }

        /// <summary>
        /// Lien vers la table des natures<br />
        /// En général, 'Affectation', 'Ordre' ou 'Regroupement'.<br />
        /// </summary>
        [Required]
        public int CodeNatureService { get; set; }

        /// <summary>
        /// Type du service.<br />
        /// CodeBase = "1,1" Manuelle<br />
        /// CodeBase = "2,2" Forfait<br />
        /// </summary>
        [Required]
        public short ModeDeGestion { get; set; }

        /// <summary>
        /// quota maximal pour un service en euro ou en heure. (en 2018 convention faisant foi : 150 000 euros, communes 15 000 euros).
        /// </summary>
        [Required]
        public decimal Quota { get; set; }

        /// <summary>
        /// Id du type de quota (euro ou heure).
        /// </summary>
        [Required]
        public short TypeDeQuota { get; set; }

        /// <summary>
        /// Droit à l'habillement pour les agents travaillant sous ce service (60.40 € pour les personels techniques en 2021)
        /// </summary>
        [Required]
        public decimal DroitHabillement { get; set; }

        /// <summary>
        /// Droit à l'outillage pour les agents travaillant sous ce service (50.00 € pour les électriciens en 2021)
        /// </summary>
        [Required]
        public decimal DroitOutillage { get; set; }

        /// <summary>
        /// Droit au matériel pour les agents travaillant sous ce service (60.00 € pour les électriciens en 2021)
        /// </summary>
        [Required]
        public decimal DroitMateriel { get; set; }

        /// <summary>
        /// Date de la dernière comparaison client / serveur
        /// </summary>
        [Required]
        public DateTime UpsizeTs { get; set; }

        /// <summary>
        /// Ignored for serialization; clients receive only CodeNatureService.
        /// </summary>
        [JsonIgnore]
        [IgnoreDataMember]
        public virtual NatureService NatureService { get; set; }

    }
}
