/*
 * Colour option for an article; its label is appended to the article designation.
 */
using System.ComponentModel.DataAnnotations;

namespace Dalrozo.Data.Models.Magasins
{
    public class Couleur : Entity
    {
        #region Proprietes

        [StringLength(30)]
        public string Libelle { get; set; }
       
        #endregion
    }
}
