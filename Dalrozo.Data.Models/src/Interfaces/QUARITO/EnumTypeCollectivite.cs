using Dalrozo.Data.Models.Ressources;

namespace Dalrozo.Data.Models.Interfaces.QUARITO
{
    /// <summary>
    /// Tiers type of the collectivities, compared with Tiers.Type in queries, hence a TypeTiers
    /// constant rather than an enum of its own.
    /// </summary>
    public static class EnumTypeCollectivite
    {
        public const TypeTiers Collectivite = TypeTiers.Collectivite;
    }
}
