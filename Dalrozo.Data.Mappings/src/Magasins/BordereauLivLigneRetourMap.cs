/*
 * Maps BordereauLivLigneRetour without going through BordereauLivraisonLigneMap, so code_bl,
 * numero_colis and code_rcolis are declared again here together with the returned quantity. Each
 * return needs a BordereauLivraison and a DemandeFournitureLigne, while the colis reference is
 * optional.
 */
using System.Data.Entity.ModelConfiguration;

using Dalrozo.Data.Models.Magasins;

using Dalrozo.Data.Mappings.Configuration;


namespace Dalrozo.Data.Mappings.Magasins
{
    public class BordereauLivLigneRetourMap : DalrozoEntityTypeConfiguration<BordereauLivLigneRetour>
    {
        public BordereauLivLigneRetourMap()
        {
            ToTable("BordereauLivLigneRetour");

            Property(bll => bll.Id).HasColumnName("code_blr");

            Property(bll => bll.BordereauLivraisonId).HasColumnName("code_bl");

            // Unlike the other line maps, WithMany names Retours, so a loaded BordereauLivraison
            // exposes its returns. A return added to that collection gets its code_bl filled in
            // when changes are saved.
            HasRequired(bll => bll.BordereauLivraison).WithMany(bl => bl.Retours).HasForeignKey(bll => bll.BordereauLivraisonId);

            Property(bll => bll.NumeroColis)
                .HasColumnName("numero_colis")
                .HasMaxLength(50);

            Property(bll => bll.ReferentielColisId)
                .HasColumnName("code_rcolis");

            // The relationship is optional, so code_rcolis must be nullable, and a null value
            // means no referenced colis.
            HasOptional(bll => bll.ReferentielColis)
                .WithMany()
                .HasForeignKey(bll => bll.ReferentielColisId);

            Property(bll => bll.QuantiteRetournee)
                .HasColumnName("qte_retournee");

            Property(bll => bll.DemandeFournitureLigneId)
                .HasColumnName("code_dfo_ligne");

            HasRequired(bll => bll.DemandeFournitureLigne)
                .WithMany()
                .HasForeignKey(bll => bll.DemandeFournitureLigneId);
        }

    }
}
