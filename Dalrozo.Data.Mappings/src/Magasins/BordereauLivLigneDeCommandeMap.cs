/*
 * Maps BordereauLivLigneDeCommande rows onto their own table. code_bl, numero_colis and the other
 * shared line columns come from BordereauLivraisonLigneMap, whose constructor runs before this
 * one.
 */
using System.Data.Entity.ModelConfiguration;

using Dalrozo.Data.Models.Magasins;


namespace Dalrozo.Data.Mappings.Magasins
{
    public class BordereauLivLigneDeCommandeMap : BordereauLivraisonLigneMap<BordereauLivLigneDeCommande>
    {
        public BordereauLivLigneDeCommandeMap()
        {
            ToTable("BordereauLivLigneDeCommande");

            Property(bll => bll.Id).HasColumnName("code_blc");

            Property(bll => bll.LivraisonLigneId).HasColumnName("code_liv_ligne");

            // Every such line must reference one LivraisonLigne.
            HasRequired(bll => bll.LivraisonLigne).WithMany().HasForeignKey(bll => bll.LivraisonLigneId);
        }
    }
}
