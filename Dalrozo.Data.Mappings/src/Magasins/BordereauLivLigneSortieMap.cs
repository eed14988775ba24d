/*
 * Maps BordereauLivLigneSortie onto its own table. On top of the shared BordereauLivraisonLigneMap
 * columns, it adds a required BonDeSortieArticle link and an optional link to a
 * BordereauLivLigneDeDemande.
 */
using System.Data.Entity.ModelConfiguration;

using Dalrozo.Data.Models.Magasins;


namespace Dalrozo.Data.Mappings.Magasins
{
    public class BordereauLivLigneSortieMap : BordereauLivraisonLigneMap<BordereauLivLigneSortie>
    {
        public BordereauLivLigneSortieMap()
            : base()
        {
            ToTable("BordereauLivLigneSortie");

            Property(bll => bll.Id).HasColumnName("code_bls");

            Property(bll => bll.BonDeSortieArticleId).HasColumnName("code_bon_sa");

            HasRequired(bll => bll.BonDeSortieArticle).WithMany().HasForeignKey(bll => bll.BonDeSortieArticleId);

            Property(bll => bll.BordereauLivLigneDeDemandeId).HasColumnName("code_bld");

            // The link is optional, so code_bld may be null when the line has no matching demand
            // line.
            HasOptional(bll => bll.BordereauLivLigneDeDemande).WithMany().HasForeignKey(bll => bll.BordereauLivLigneDeDemandeId);
        }
    }
}
