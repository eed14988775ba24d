/*
 * Maps BonDeTransfertArticle to Bon_de_transfert_article. Each row belongs to one BonDeTransfert
 * and one Article and records the quantity transferred. Links to a PatrimoineHOM, a
 * DemandeFournitureLigne and a destination ArticleMagasin are optional. Every relationship uses a
 * bare WithMany(), so none of the related entities gets a navigation collection back to these
 * rows.
 */
using System.Data.Entity.ModelConfiguration;

using Dalrozo.Data.Models.Magasins;
using Dalrozo.Data.Mappings.Configuration;


namespace Dalrozo.Data.Mappings.Magasins
{
    public class BonDeTransfertArticleMap : DalrozoEntityTypeConfiguration<BonDeTransfertArticle>
    {
        public BonDeTransfertArticleMap()
        {
            //Nom de la table
            ToTable("Bon_de_transfert_article");

            Property(bta => bta.Id).HasColumnName("code_bta");

            Property(bta => bta.BonDeTransfertId).HasColumnName("code_bon_de_transfert");

            //Relation
            HasRequired(bta => bta.BonDeTransfert).WithMany().HasForeignKey(bta => bta.BonDeTransfertId);

            // quantite_transferee is a plain column with no length, precision or required rule set
            // here.
            Property(bta => bta.QteTransferee).HasColumnName("quantite_transferee");

            Property(bta => bta.ArticleId).HasColumnName("code_article");

            HasRequired(bta => bta.Article).WithMany().HasForeignKey(bta => bta.ArticleId);

            Property(bta => bta.PatrimoineHOMId).HasColumnName("code_pa_HOM");

            // An optional relationship with a declared foreign key needs a nullable property, and
            // a null code_pa_HOM, code_dfo_ligne or code_am_destination leaves the matching
            // navigation empty.
            HasOptional(bta => bta.PatrimoineHOM).WithMany().HasForeignKey(bta => bta.PatrimoineHOMId);

            Property(bta => bta.DemandeFournitureLigneId).HasColumnName("code_dfo_ligne");

            HasOptional(bta => bta.DemandeFournitureLigne).WithMany().HasForeignKey(bta => bta.DemandeFournitureLigneId);

            Property(bta => bta.ArticleMagasinDestinationId).HasColumnName("code_am_destination");

            HasOptional(bta => bta.ArticleMagasinDestination).WithMany().HasForeignKey(bta => bta.ArticleMagasinDestinationId);
        }
    }
}
