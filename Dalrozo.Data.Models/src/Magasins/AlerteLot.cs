using Dalrozo.Data.Models.Configuration;

namespace Dalrozo.Data.Models.Magasins
{
    /// <summary>
    /// User alert on the expiry of the batches of an item model.
    /// </summary>
    public class AlerteLot : Alerte
    {
        public int ArticleModeleId { get; set; }

        public virtual ArticleModele ArticleModele { get; set; }
    }
}
