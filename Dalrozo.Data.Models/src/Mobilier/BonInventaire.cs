using Dalrozo.Data.Models.Magasins;

namespace Dalrozo.Data.Models.Mobilier
{
    /// <summary>
    /// Furniture inventory slip; its lines point to it.
    /// </summary>
    public class BonInventaire : Entity
    {
        #region Proprietes
        public EtatInventaire EtatInventaire { get; set; }
        #endregion
    }
}
