/*
 * Links an article to a manufacturer (a Tiers) through the manufacturer's own reference, up to 20
 * characters, and a flag marking the recommended reference.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Dalrozo.Data.Models.Ressources;

namespace Dalrozo.Data.Models.Magasins
{
    public class ArticleFabriquant : Entity
    {
        #region Proprietes
        [Required]
        public int TiersFabriquantId { get; set; }
        public Tiers TiersFabriquant { get; set; }

        public int ArticleId { get; set; }
        public Article Article { get; set; }

        [Required]
        [StringLength(20)]
        public string ReferenceFabriquant { get; set; }

        [Required]
        public bool ReferenceFabriquantConseille { get; set; }
        #endregion
    }
}
