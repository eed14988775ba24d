/*
 * Maps MagasinLocalisation to the MAGASINLOCALISATION table, and each location must belong to
 * exactly one Magasin through CODE_MAGASIN.
 */
using Dalrozo.Data.Models.Magasins;

namespace Dalrozo.Data.Mappings.Magasins
{
    public class MagasinLocalisationMap : DalrozoEntityTypeConfiguration<MagasinLocalisation>
    {
        public MagasinLocalisationMap()
        {
            ToTable(("MAGASINLOCALISATION"));
            Property(i => i.Id)
                .HasColumnName("CODE_LOCALISATION");
            // CODE_LOCALISATION_PERE is mapped only as a plain column. No navigation to another
            // location is configured, so the link is available only as the id value.
            Property(i => i.MagasinLocalisationPereId)
                .HasColumnName("CODE_LOCALISATION_PERE");
            Property(i => i.TypeMagasinLocalisation)
                .HasColumnName("CODE_TYPE_LOCALISATION");
            Property(i => i.MagasinId)
                .HasColumnName("CODE_MAGASIN");
            HasRequired(i => i.Magasin)
                .WithMany()
                .HasForeignKey(i => i.MagasinId);
            Property(i => i.Libelle)
                .HasColumnName("libelle")
                .HasMaxLength(50);
            // LibelleComplet allows 4000 characters, against 50 for Libelle.
            Property(i => i.LibelleComplet)
                .HasColumnName("libelle_complet")
                .HasMaxLength(4000);
        }
    }
}
