using System.ComponentModel;
using System.ComponentModel.DataAnnotations;

namespace Dalrozo.Data.Models.Patrimoine
{
    /// <summary>
    /// Classification node for assets; natures form a tree through NaturePatrimoinePereId, and the
    /// four utility costs feed cost-price calculation for the chosen FTypeCoutDefUtilitaire.
    /// </summary>
    public class NaturePatrimoine : Entity
    {
        #region Propriétés

        /// <summary>
        /// Le code de la nature de bien si elle provient d'une importation CODEF
        /// </summary>
        [StringLength(50)]
        public string Libelle { get; set; }

        /// <summary>
        /// Le type de patrimoine
        /// </summary>
        [Required]
        public TypePatrimoine TypePatrimoine { get; set; }

        /// <summary>
        /// Le code complet du patrimoine
        /// </summary>
        [Required, MaxLength(50)]
        public string CodeComplet { get; set; }

        /// <summary>
        /// Le libellé complet du patrimoine
        /// </summary>
        [Required, MaxLength(255)]
        public string LibelleComplet { get; set; }

        /// <summary>
        /// Le type de coût utilisé pour le calcul du coût de revient des utilitaires
        /// </summary>
        [Required]
        public Dalrozo.Data.Models.Ressources.TypeCoutUtilisationVehicule FTypeCoutDefUtilitaire { get; set; }

        /// <summary>
        /// Le coût horaire du type utilitaire correspondant
        /// </summary>
        [Required]
        public decimal CoutHoraireUtilitaire { get; set; }

        /// <summary>
        /// Le coût au kilomètre considéré comme normal du type utilitaire correspondant
        /// </summary>
        [Required]
        public decimal CoutKmNormUtilitaire { get; set; }

        /// <summary>
        /// Le coût au kilomètre supplémentaire du type utilitaire correspondant
        /// </summary>
        [Required]
        public decimal CoutKmSuppUtilitaire { get; set; }

        /// <summary>
        /// Le coût forfaitaire du type utilitaire correspondant
        /// </summary>
        [Required]
        public decimal CoutForfaitaireUtilitaire { get; set; }

        /// <summary>
        /// Clé étrangère de la nature père
        /// </summary>
        public int? NaturePatrimoinePereId { get; set; }

        /// <summary>
        /// La nature est-elle archivée ?
        /// </summary>
        [Required, DefaultValue(false), Newtonsoft.Json.JsonIgnore, System.Xml.Serialization.XmlIgnore]
        public bool Archive { get; set; }

        /// <summary>
        /// Not serialized to JSON but still sent through XML, unlike Archive, which both
        /// serializers skip.
        /// </summary>
        [Required, Newtonsoft.Json.JsonIgnore, DefaultValue(0)]
        public short Ordre { get; set; }

        #endregion

        #region Navigation Properties
        /// <summary>Le père du patrimoine</summary>
        [Newtonsoft.Json.JsonIgnore, System.Xml.Serialization.XmlIgnore, System.Runtime.Serialization.IgnoreDataMember]
        public virtual NaturePatrimoine NaturePatrimoinePere { get; set; }

        /// <summary>
        /// Nullable here, whereas Patrimoine.CodeIcone is a required int, so a nature may carry no
        /// icon.
        /// </summary>
        public int? CodeIcone { get; set; }

        /// <summary>
        /// Pour les vitures on veut passer le type de nature 
        /// </summary>
        public TypeNatureVehicule TypeNatureVehicule { get; set; }

        #endregion
    }
}
