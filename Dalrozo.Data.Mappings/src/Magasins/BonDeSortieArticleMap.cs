/*
 * Maps BonDeSortieArticle, one article line on an exit voucher, onto Bon_de_sortie_article. Each
 * line must belong to one voucher and one article. It may also point to a supply-request line and
 * a patrimony record, and it stores the quantity taken out and the quantity put back.
 */
using Dalrozo.Data.Models.Magasins;

namespace Dalrozo.Data.Mappings.Magasins
{
    public class BonDeSortieArticleMap : DalrozoEntityTypeConfiguration<BonDeSortieArticle>
    {
        public BonDeSortieArticleMap()
        {
            ToTable("Bon_de_sortie_article");

            //Primary Key
            Property(bsa => bsa.Id).HasColumnName("code_bon_sa");

            Property(bsa => bsa.BonDeSortieId).HasColumnName("code_bon_de_sortie");
            // Required many-to-one with no collection on BonDeSortie, so a voucher's lines are
            // reached only by querying this entity on BonDeSortieId.
            HasRequired(bsa => bsa.BonDeSortie).WithMany().HasForeignKey(bsa => bsa.BonDeSortieId);

            Property(bsa => bsa.DemandeFournitureLigneId).HasColumnName("code_dfo_ligne");
            // Optional, so a line can be issued without a matching supply-request line.
            HasOptional(bsa => bsa.DemandeFournitureLigne).WithMany().HasForeignKey(bsa => bsa.DemandeFournitureLigneId);

            // Exit and reinstated quantities are kept in separate columns, so a partial return
            // adds to QteReintegree without rewriting QteSortie.
            Property(bsa => bsa.QteSortie).HasColumnName("quantite_sortie");

            Property(bsa => bsa.QteReintegree).HasColumnName("quantite_reintegree");

            Property(bsa => bsa.ArticleId).HasColumnName("code_article");
            HasRequired(bsa => bsa.Article).WithMany().HasForeignKey(bsa => bsa.ArticleId);

            Property(bsa => bsa.PatrimoineHOMId).HasColumnName("code_pa_HOM");
            HasOptional(bsa => bsa.PatrimoineHOM).WithMany().HasForeignKey(bsa => bsa.PatrimoineHOMId); ;
        }
    }
}
