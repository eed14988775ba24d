/*
 * Describes a stock article as a variant of an ArticleModele, optionally refined by size, colour
 * and packaging. ArticleMagasins holds its stock rows, one for each store.
 */
using Dalrozo.Data.Models.Patrimoine;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace Dalrozo.Data.Models.Magasins
{
    public class Article : Entity
    {
        #region Proprietes

        [Required, StringLength(20)]
        public string Numero { get; set; }

        public int? TailleId { get; set; }
        public virtual Taille Taille { get; set; }

        public int? CouleurId { get; set; }
        public virtual Couleur Couleur { get; set; }

        public int? ConditionnementArticleId { get; set; }
        public virtual ConditionnementArticle ConditionnementArticle { get; set; }

        public int ArticleModeleId { get; set; }
        public virtual ArticleModele ArticleModele { get; set; }

        /// <summary>
        /// Reads ArticleModele.Designation, so the model must be loaded or the access throws. Size,
        /// colour and packaging must also be loaded to appear in the text.
        /// </summary>
        public string DesignationComplet => GetDesignationComplet(ArticleModele.Designation, this.Taille, this.Couleur, this.ConditionnementArticle);
        public decimal PrixDeVente { get; set; }


        /// <summary>
        /// Appends each non-null label in the fixed order size, colour, packaging, each preceded by
        /// " - ". For example, "Gant" with size "L", no colour and packaging "Boîte" gives "Gant -
        /// L - Boîte". The method is static, so callers can build the text without an Article
        /// instance.
        /// </summary>
        public static string GetDesignationComplet(string designation, Taille taille, Couleur couleur, ConditionnementArticle conditionnement)
        {
            if (taille != null)
            {
                designation += " - " + taille.Libelle;
            }

            if (couleur != null)
            {
                designation += " - " + couleur.Libelle;
            }

            if (conditionnement != null)
            {
                designation += " - " + conditionnement.Libelle;
            }

            return designation;
        }

        public bool Archivage { get; set; }


        public virtual ICollection<ArticleMagasin> ArticleMagasins { get; set; }

        #endregion
    }
}
