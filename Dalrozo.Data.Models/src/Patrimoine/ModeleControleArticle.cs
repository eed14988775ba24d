/*
 * Join row linking a ModeleControle to an ArticleModele by their required ids. It derives from
 * TimeStampedEntity, not Entity, so it has no Id key of its own.
 */
using Dalrozo.Data.Models.Configuration;
using Dalrozo.Data.Models.Magasins;
using System.ComponentModel.DataAnnotations;

namespace Dalrozo.Data.Models.Patrimoine
{
    public class ModeleControleArticle : TimeStampedEntity
    {
        [Required]
        public int ModeleControleId { get; set; }

        public ModeleControle ModeleControle { get; set; }

        [Required]
        public int ArticleModeleId { get; set; }

        public virtual ArticleModele ArticleModele { get; set; }

    }
}
