using Dalrozo.Data.Models.Ressources;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Runtime.Serialization;

namespace Dalrozo.Data.Models.Patrimoine
{
    /// <summary>
    /// Equipment with measurements; each Somme* flag chooses between adding up the children's
    /// values and splitting the value among them.
    /// </summary>
    [KnownType(typeof(Batiment))]
    [KnownType(typeof(EspaceVert))]
    [KnownType(typeof(Voirie))]
    public abstract class Equipement : Dalrozo.Data.Models.Patrimoine.Patrimoine, ISupportLog, IKey
    {
        #region Propriétés

        /// <summary>Le code du type d'équipement, défini dans une table d'allocation</summary>
        [Required]
        public virtual int CodeTypeEquipement { get; set; }

        /// <summary>Le Code du type de voie</summary>
        public int? CodeTypeDeVoie { get; set; }

        /// <summary>Largeur de la voie en m</summary>
        public decimal? Largeur { get; set; }

        /// <summary>Indicateur de l'agrégation (true) ou la désagrégation (false) des largeurs</summary>
        [Required, DefaultValue(false)]
        public bool SommeLargeursEnfants { get; set; }

        /// <summary>Longueur de la voie en m</summary>
        public decimal? Longueur { get; set; }

        /// <summary>Indicateur de l'agrégation (true) ou la désagrégation (false) des longueurs</summary>
        [Required, DefaultValue(false)]
        public bool SommeLongueursEnfants { get; set; }

        /// <summary>Surface de l'équipement en m2</summary>
        public decimal? Surface { get; set; }

        /// <summary>Indicateur de l'agrégation (true) ou la désagrégation (false) des surfaces</summary>
        [Required, DefaultValue(false)]
        public bool SommeSurfacesEnfants { get; set; }

        /// <summary>Nombre d'Elements de l'équipement</summary>
        public short? NombreDElement { get; set; }

        /// <summary>Indicateur de l'agrégation (true) ou la désagrégation (false) des nombres d'elements</summary>
        [Required, DefaultValue(false)]
        public bool SommeNombreDElementsEnfants { get; set; }

        /// <summary>
        /// Horodatage pour la synchro avec le cloud
        /// </summary>
        [Required]
        public DateTime UpsizeTs
        {
            // Mirrors the entity TimeStamp for cloud sync. The empty private setter lets mappers
            // and serializers write the member without changing the value.
            get { return TimeStamp; }
            private set { }
        }

        /// <summary>Le type de la voie</summary>
        public TypeDeVoie TypeDeVoie { get; set; }

        /// <summary>
        /// Somme de toutes les valeurs des de type surface des équipements
        /// </summary>
        [Newtonsoft.Json.JsonIgnore, Required, DefaultValue(false)]
        public bool SommeAllEqtTypeSurface { get; set; }

        /// <summary>
        /// Somme de toutes les valeurs des de type Quantité des équipements
        /// </summary>
        [Newtonsoft.Json.JsonIgnore, Required, DefaultValue(false)]
        public bool SommeAllEqtTypeQty { get; set; }

        /// <summary>
        /// Somme de toutes les valeurs des de type Largeur des équipements
        /// </summary>
        [Newtonsoft.Json.JsonIgnore, Required, DefaultValue(false)]
        public bool SommeAllEqtTypeWidth { get; set; }

        /// <summary>
        /// Somme de toutes les valeurs des de type Longueur des équipements
        /// </summary>
        [Newtonsoft.Json.JsonIgnore, Required, DefaultValue(false)]
        public bool SommeAllEqtTypeLength { get; set; }
        /// <summary>
        /// Logged as the Valeur of the equipment change log entry.
        /// </summary>
        [MaxLength(4000)]
        public string Observations { get; set; }

        #endregion

        #region Propriétés de navigation

        public virtual ICollection<EquipementValeurCaracteristique> Caracteristiques { get; set; }

        #endregion

        #region Properties Pour le ISupportLog

        /// <summary>
        /// Equipment is logged under its entry date, with NumeroPatrimoine1 as code and the full
        /// label as libellé.
        /// </summary>
        [NotMapped]
        DateTime? ISupportLog.DateSaisie
        {
            get
            {
                return DateEntree;
            }
        }

        [NotMapped]
        string ISupportLog.EntityId
        {
            get
            {
                return Id.ToString();
            }
        }

        [NotMapped]
        string ISupportLog.Code
        {
            get
            {
                return NumeroPatrimoine1;
            }
        }

        [NotMapped]
        string ISupportLog.Libelle
        {
            get
            {
                return LibelleComplet;
            }
        }

        [NotMapped]
        string ISupportLog.Valeur
        {
            get
            {
                return Observations;
            }
        }

        #endregion
    }
}
