/*
 * Maps BordereauLivLigneDeDemande on the generic configuration base rather than
 * BordereauLivraisonLigneMap. It therefore declares its own code_bl and numero_colis columns, adds
 * a quantity to prepare, and requires both a BordereauLivraison and a DemandeFournitureLigne.
 */
using System.Data.Entity.ModelConfiguration;

using Dalrozo.Data.Models.Magasins;
using Dalrozo.Data.Mappings.Configuration;


namespace Dalrozo.Data.Mappings.Magasins
{
    public class BordereauLivLigneDeDemandeMap : DalrozoEntityTypeConfiguration<BordereauLivLigneDeDemande>
    {
        public BordereauLivLigneDeDemandeMap()
        {
            ToTable("BordereauLivLigneDeDemande");

            Property(i => i.Id).HasColumnName("code_bld");

            Property(i => i.BordereauLivraisonId)
                .HasColumnName("code_bl")
                .IsRequired();

            // Unlike the other maps, this one names no foreign key, so Entity Framework's naming
            // conventions decide whether this navigation pairs with BordereauLivraisonId. The same
            // applies to DemandeFournitureLigne below.
            HasRequired(i => i.BordereauLivraison).WithMany();

            Property(i => i.DemandeFournitureLigneId)
                .HasColumnName("code_dfo_ligne")
                .IsRequired();

            HasRequired(i => i.DemandeFournitureLigne).WithMany();

            // numero_colis is limited to 50 characters, the same limit the shared line map uses.
            Property(i => i.NumeroColis)
                .HasColumnName("numero_colis")
                .HasMaxLength(50);

            Property(i => i.QteAPreparer)
                .HasColumnName("qte_a_preparer");
        }
    }
}
