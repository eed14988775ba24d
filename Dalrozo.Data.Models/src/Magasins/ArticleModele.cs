/*
 * Defines the shared model behind articles. It holds the designation, unit, type and nature, a
 * classification by domain, family, optional sub-family and category, flags for stock handling and
 * ordering, and a VAT rate by key. Article rows point here and add size, colour and packaging to
 * this designation.
 */
using Dalrozo.Data.Models.Commun;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.ComponentModel.DataAnnotations;

namespace Dalrozo.Data.Models.Magasins
{
    public class ArticleModele : Entity
    {
        #region Proprietes

        [Required, StringLength(100)]
        public string Designation { get; set; }
        
        [StringLength(30)]
        public string UniteDeGestion { get; set; }

        public bool HorsStock { get; set; }

        public bool Generique { get; set; }

        [Required]
        public TypeArticle TypeArticle { get; set; }

        [Required]
        public NatureArticle NatureArticle { get; set; }

        public int DomaineId { get; set; }
        public virtual Domaine Domaine { get; set; }

        public int FamilleId { get; set; }
        public virtual Famille Famille { get; set; }

        public int? SousFamilleId { get; set; }
        public virtual SousFamille SousFamille { get; set; }

        public int? CategorieArticleId { get; set; }
        public virtual CategorieArticle CategorieArticle { get; set; }

        [Required]
        public bool fAffecter { get; set; }

        [Required]
        public bool Divisibilite { get; set; }

        public bool Archivage { get; set; }

        public bool NePlusCommander { get; set; }

        [Required]
        public bool GestionLot { get; set; }

        [Required]
        public bool fPret { get; set; }

        /// <summary>
        /// The quantity on order is kept at model level, not for each store.
        /// </summary>
        public decimal QuantiteEnCommande { get; set; }

        public virtual ICollection<Photo> Photos { get; set; }

        [Required]
        public int TauxDeTVAId { get; set; }
        /// <summary>
        /// Only TauxDeTVAId is serialized; the rate entity itself is left out of JSON and
        /// data-contract output.
        /// </summary>
        [Newtonsoft.Json.JsonIgnore]
        [IgnoreDataMember]
        public virtual TauxDeTVA TauxDeTVA { get; set; }
        


        #endregion
    }
}
