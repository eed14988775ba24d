namespace Dalrozo.Data.Models.Maintenance
{
    /// <summary>
    /// Droit d'une ligne de la table MenusStock de la base mobile : accordé ou non, et pour quelles
    /// catégories d'articles (habillement, outillage, matériel).
    /// </summary>
    public class DroitStockMobile
    {
        public DroitStockMobile(bool enabled, bool h, bool o, bool m)
        {
            Enabled = enabled;
            H = h;
            O = o;
            M = m;
        }

        public bool Enabled { get; }

        /// <summary>Habillement.</summary>
        public bool H { get; }

        /// <summary>Outillage.</summary>
        public bool O { get; }

        /// <summary>Matériel.</summary>
        public bool M { get; }
    }
}
