/*
 * Maps ReferentielColis to the referentiel_colis table. It requires a Numero of up to 20
 * characters and a TypeColis reference through code_type_colis.
 */
using Dalrozo.Data.Models.Magasins;

namespace Dalrozo.Data.Mappings.Magasins
{
    public class ReferentielColisMap : DalrozoEntityTypeConfiguration<ReferentielColis>
    {
        public ReferentielColisMap()
        {
            ToTable("referentiel_colis");

            Property(rc => rc.Id)
                .HasColumnName("code_rcolis");

            Property(rc => rc.Numero)
                .HasColumnName("numero_rcolis")
                .IsRequired()
                .HasMaxLength(20);

            Property(rc => rc.Libelle)
                .HasColumnName("libelle")
                .HasMaxLength(50);

            Property(rc => rc.TypeColisId)
                .HasColumnName("code_type_colis");
            // HasRequired makes code_type_colis non-nullable, so each entry must point at a
            // TypeColis row. WithMany() gives TypeColis no collection back.
            HasRequired(rc => rc.TypeColis)
                .WithMany()
                .HasForeignKey(rc => rc.TypeColisId);

            Property(rc => rc.Observations)
                .HasColumnName("observations")
                .HasMaxLength(4000);

            // Actif is stored under the f-prefixed name factif, like Reprogramme in the work-order
            // table.
            Property(rc => rc.Actif)
                .HasColumnName("factif");
        }
    }
}
