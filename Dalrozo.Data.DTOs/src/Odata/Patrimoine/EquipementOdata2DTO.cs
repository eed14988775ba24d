/*
 * Abstract equipment DTO with optional dimensions, element count, observations and characteristic
 * values. VoirieOdata2DTO is registered as a known type for data-contract serialization.
 */
using Dalrozo.Data.Models.Patrimoine;
using Newtonsoft.Json;
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;

namespace Dalrozo.Data.DTOs.Odata.Patrimoine
{
    [KnownType(typeof(VoirieOdata2DTO))]
    public abstract class EquipementOdata2DTO : PatrimoineOdata2DTO
    {
        [Odata("Surface")]
        public decimal? Surface { get; set; }

        [Odata("Longueur")]
        public decimal? Longueur { get; set; }

        [Odata("Largeur")]
        public decimal? Largeur { get; set; }

        [Odata("Nombre d'élément")]
        public short? NombreDElement { get; set; }

        /// <summary>
        /// Reads TimeStamp.Value, so TimeStamp must have a value when this is read; the empty
        /// setter discards writes.
        /// </summary>
        public System.DateTime UpsizeTs { get { return TimeStamp.Value; } private set { } }

        private string _typedevoie;

        [JsonIgnore]
        [Odata("Type de voie")]
        public string LibelleTypeDeVoie
        {
            // Prefers the label of the loaded TypeDeVoie and otherwise returns whatever was last
            // assigned through the setter.
            get { return TypeDeVoie != null ? TypeDeVoie.Libelle : _typedevoie; }
            set { _typedevoie = value; }
        }

        [JsonIgnore]
        private Reference.TypeDeVoieOdataDTO TypeDeVoie { get; set; }

        public virtual System.Collections.Generic.ICollection<EquipementValeurCaracteristiqueOdataDTO> Caracteristiques { get; set; }

        /// <summary>
        /// Data-annotation validation limits this to 4000 characters.
        /// </summary>
        [StringLength(4000, ErrorMessage = "La taille maximale est de 4000 caractères.")]
        [Odata("Observations")]
        public string Observations { get; set; }
    }
}
