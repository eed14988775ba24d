namespace Dalrozo.Data.Models.Magasins
{
    /// <summary>
    /// Item sub-family label, referenced by item models.
    /// </summary>
    public class SousFamille : Entity
    {
        #region Proprietes
        public string Libelle { get; set; }
        #endregion
    }
}
