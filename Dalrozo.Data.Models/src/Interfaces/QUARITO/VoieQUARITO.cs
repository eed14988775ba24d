namespace Dalrozo.Data.Models.Interfaces.QUARITO
{
    /// <summary>
    /// Road section of the QUARITO referential (read-only), one row per section: Id identifies the
    /// section (stored in NumeroPatrimoine1 of the level-2 Voirie), LibelleVoie and LibelleCommune
    /// identify the road (level-1 Voirie).
    /// </summary>
    public class VoieQUARITO
    {
        public string Id { get; set; }

        public string LibelleVoie { get; set; }

        public string Tronçon { get; set; }

        public string Type { get; set; }

        public string LibelleNature { get; set; }

        public string CodePostal { get; set; }

        public string LibelleCommune { get; set; }

        public string LibelleGestionnaire { get; set; }

        public string Statut { get; set; }

        public string ZAE { get; set; }
    }
}
