/*
 * Maps BordereauLivLigneTransfert onto its own table. Besides the shared columns from
 * BordereauLivraisonLigneMap, each line must reference one BonDeTransfertArticle through code_bta.
 */
using System.Data.Entity.ModelConfiguration;

using Dalrozo.Data.Models.Magasins;


namespace Dalrozo.Data.Mappings.Magasins
{
    public class BordereauLivLigneTransfertMap : BordereauLivraisonLigneMap<BordereauLivLigneTransfert>
    {
        /// <summary>
        /// base() applies the shared line configuration before the ToTable call below.
        /// </summary>
        public BordereauLivLigneTransfertMap() : base()
        {
            ToTable("BordereauLivLigneTransfert");

            Property(bll => bll.Id).HasColumnName("code_blt");

            Property(bll => bll.BonDeTransfertArticleId).HasColumnName("code_bta");

            HasRequired(bll => bll.BonDeTransfertArticle).WithMany().HasForeignKey(bll => bll.BonDeTransfertArticleId);
        }
    }
}
