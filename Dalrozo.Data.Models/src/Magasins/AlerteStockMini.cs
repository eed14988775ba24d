using Dalrozo.Data.Models.Configuration;

namespace Dalrozo.Data.Models.Magasins
{
    /// <summary>
    /// User alert on minimum stock, for one store and one domain.
    /// </summary>
    public class AlerteStockMini : AlerteBase
    {
        public int MagasinId { get; set; }

        public int DomaineId { get; set; }
    }
}
