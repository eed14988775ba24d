namespace Dalrozo.Data.Models.Interfaces.QUARITO
{
    /// <summary>
    /// Collectivity of the QUARITO HR referential (read-only). Its Id is the QUARITO code, which
    /// the synchronisation stores in Tiers.Numero of the matching Dalrozo Collectivite.
    /// </summary>
    public class CollectiviteQUARITO
    {
        public string Id { get; set; }

        public string LibelleCollectivite { get; set; }
    }
}
