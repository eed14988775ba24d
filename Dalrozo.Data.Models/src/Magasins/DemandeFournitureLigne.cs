/*
 * Models one line of a supply request. It holds an article or a free-text designation, the
 * requested and accepted quantities, unit price, VAT and discount, and optional reservation store,
 * stock rows and asset. The delivered quantity is computed from the linked stock issue lines and
 * delivery lines.
 */
using Dalrozo.Data.Models.Achats;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Linq;

using Dalrozo.Data.Models.Patrimoine;
using System.ComponentModel.DataAnnotations;

namespace Dalrozo.Data.Models.Magasins
{
    public class DemandeFournitureLigne : Entity
    {
        #region Proprietes

        [Required]
        public int DemandeFournitureId { get; set; }
        /// <summary>
        /// JsonIgnore keeps the navigations and the derived quantities out of JSON, so serializing
        /// a line does not read these collections.
        /// </summary>
        [JsonIgnore]
        public virtual DemandeFourniture DemandeFourniture { get; set; }

        [Required]
        public TypeLigneDemande TypeLigneDemande { get; set; }

        public int? ArticleId { get; set; }
        [JsonIgnore]
        public virtual Article Article { get; set; }

        [MaxLength(255)]
        public string Designation { get; set; }

        [Required]
        public decimal QteDemandee { get; set; }

        [Required]
        public decimal QteAccepte { get; set; }

        [Required]
        public decimal PrixDeVenteUnitaireHT { get; set; }

        [Required]
        public decimal TauxDeTva { get; set; }

        [Required]
        public decimal Remise { get; set; }

        public int? MagasinReservationId { get; set; }
        [JsonIgnore]
        public virtual Magasin MagasinReservation { get; set; }

        public int? ArticleMagasinId { get; set; }
        [JsonIgnore]
        public virtual ArticleMagasin ArticleMagasin { get; set; }

        public int? PatrimoineHOMId { get; set; }
        [JsonIgnore]
        public virtual Patrimoine.Patrimoine PatrimoineHOM { get; set; }

        [MaxLength(255)]
        public string Commentaire { get; set; }

        public int? ArticleMagasinDemandeurId { get; set; }
        [JsonIgnore]
        public virtual ArticleMagasin ArticleMagasinDemandeur { get; set; }
        [JsonIgnore]
        public virtual ICollection<LivraisonLigne> LivraisonLignes { get; set; }
        [JsonIgnore]
        public virtual ICollection<BonDeSortieArticle> BonDeSortieArticles { get; set; }
       


        /// <summary>
        /// Net quantity issued through stock issue slips: each slip counts its issued quantity
        /// minus what was reinstated. For example, slips of 10 with 2 reinstated and 5 with none
        /// give 13. BonDeSortieArticles must be loaded, and an empty set gives 0.
        /// </summary>
        [JsonIgnore]
        public decimal QteLivreeBS => BonDeSortieArticles.Sum(i => i.QteSortie - i.QteReintegree);
        [JsonIgnore]
        public decimal QteLivreeBL => LivraisonLignes.Sum(i => i.QteLivree);
        /// <summary>
        /// Sum of both sources, so 13 from slips plus 4 from delivery lines gives 17. Both
        /// collections must be non-null.
        /// </summary>
        [JsonIgnore]
        public decimal QteLivree => QteLivreeBS + QteLivreeBL;

        #endregion
    }
}
