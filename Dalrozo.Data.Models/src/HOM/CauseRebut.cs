namespace Dalrozo.Data.Models.HOM
{
    /// <summary>
    /// Reason for scrapping an item, as a label.
    /// </summary>
    public class CauseRebut : Entity
    {
        #region Proprietes
        public string Libelle { get; set; }
        #endregion
    }
}
