using Dalrozo.Data.Models.Commun;

namespace Dalrozo.Data.Models.Ressources
{
    /// <summary>
    /// Catégorie de caractéristiques rattachée à un tiers.
    /// </summary>
    public class TiersCategorieCaracteristique : Entity
    {
        /// <summary>
        /// Join between a third party and a characteristic category; neither navigation is excluded
        /// from serialization.
        /// </summary>
        public int TiersId { get; set; }

        public virtual Tiers Tiers { get; set; }

        public int CategorieCaracteristiqueId { get; set; }

        public virtual CategorieCaracteristique CategorieCaracteristique { get; set; }
    }
}
