namespace Dalrozo.Data.Models.Magasins
{
    /// <summary>
    /// Item category label, referenced by item models.
    /// </summary>
    public class CategorieArticle : Entity
    {
        #region Proprietes
        public string Libelle { get; set; }
        #endregion
    }
}
