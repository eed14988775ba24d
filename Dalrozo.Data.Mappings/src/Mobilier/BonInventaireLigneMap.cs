/*
 * Maps inventory slip lines to table MC13_BonInventaireLigne using Entity Framework fluent
 * configuration. Each scalar property is renamed to its column, and each line is tied to its slip
 * and its origin patrimoine.
 */
using Dalrozo.Data.Models.Mobilier;
using Dalrozo.Data.Models.Patrimoine;

namespace Dalrozo.Data.Mappings.Mobilier
{
    public class BonInventaireLigneMap : DalrozoEntityTypeConfiguration<BonInventaireLigne>
    {
        public BonInventaireLigneMap()
        {
            ToTable("MC13_BonInventaireLigne");

            Property(l => l.Id).HasColumnName("code_bil");
            Property(l => l.ArticleId).HasColumnName("code_article");
            Property(l => l.NumeroInventaire).HasColumnName("numero_patrimoine");
            Property(l => l.BonInventaireId).HasColumnName("code_bin");
            Property(l => l.PatrimoineIdOrigine).HasColumnName("code_pa_orig");
            Property(l => l.PatrimoineIdDestination).HasColumnName("code_pa_dest");
            Property(l => l.Quantite).HasColumnName("quantite");

            HasRequired(l => l.BonInventaire)
                .WithMany()
                .HasForeignKey(l => l.BonInventaireId);

            // Only the origin patrimoine gets a navigation; PatrimoineIdDestination and ArticleId
            // stay plain columns, so their rows must be loaded by key.
            HasRequired(l => l.PatrimoineOrigine)
                .WithMany()
                .HasForeignKey(l => l.PatrimoineIdOrigine);
        }
    }
}
