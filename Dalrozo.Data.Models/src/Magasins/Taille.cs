using System.ComponentModel.DataAnnotations;

namespace Dalrozo.Data.Models.Magasins
{
    /// <summary>
    /// Size option for an article; its label is appended to the article designation.
    /// </summary>
    public class Taille : Entity
    {
        #region Proprietes

        [StringLength(30)]
        public string Libelle { get; set; }

        #endregion
    }
}
