/*
 * Packaging option for an article, whose label (up to 50 characters) is appended to the article
 * designation.
 */
using Dalrozo.Data.Models.Commun;
using System.ComponentModel.DataAnnotations;

namespace Dalrozo.Data.Models.Magasins
{
    public class ConditionnementArticle : Entity
    {
        #region Proprietes

        [StringLength(50)]
        public string Libelle { get; set; }
       
        #endregion
    }
}
