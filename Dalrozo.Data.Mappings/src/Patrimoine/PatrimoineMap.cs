/*
 * Configures the Patrimoine entity for the Patrimoine table: its columns, length caps and required
 * flags, plus an optional nature, a Photos collection keyed by Photo.PatrimoineId and a
 * many-to-many link to attachments through Patrimoine_PieceJointe. Properties passed to Ignore
 * exist only on the class and are never loaded or saved.
 */
using Dalrozo.Data.Models.Commun;
using Dalrozo.Data.Models.Configuration;
using Dalrozo.Data.Models.Patrimoine;
using Dalrozo.Data.Models.Ressources;

namespace Dalrozo.Data.Mappings.Patrimoine
{
    public class PatrimoineMap : DalrozoEntityTypeConfiguration<Dalrozo.Data.Models.Patrimoine.Patrimoine>
    {
        public PatrimoineMap()
        {
            ToTable("Patrimoine");
            // Sets the Patrimoine entry of CodeSequence on the base configuration.
            CodeSequence = CodeSequence.Patrimoine;

            Property(pa => pa.Id).HasColumnName("code_pa").IsRequired();
            Property(pa => pa.Libelle).HasColumnName("libelle").HasMaxLength(100);
            Property(pa => pa.CodeIcone).HasColumnName("code_icone");
            Property(pa => pa.NumeroPatrimoine1).HasColumnName("numero_patrimoine1").HasMaxLength(50);
            Property(pa => pa.NumeroPatrimoine2).HasColumnName("numero_patrimoine2").HasMaxLength(20);
            Property(pa => pa.NumeroPatrimoine3).HasColumnName("numero_patrimoine3").HasMaxLength(50);
            Property(pa => pa.LibelleComplet).HasColumnName("libelle_complet").HasMaxLength(4000);
            Property(pa => pa.Archivage).HasColumnName("archivage");
            Property(pa => pa.DateEntree).HasColumnName("date_entree").IsRequired();
            Property(pa => pa.DateSortie).HasColumnName("date_sortie");
            Property(pa => pa.FPret).HasColumnName("fpret");
            Property(pa => pa.FLocation).HasColumnName("flocation");
            Property(pa => pa.NaturePatrimoineId).HasColumnName("code_nature_patrimoine");
            Property(pa => pa.ProprietaireBudgetId).HasColumnName("code_proprietaire_budget");
            Property(pa => pa.CodeAnalytique).HasColumnName("code_analytique").HasMaxLength(20);
            Property(pa => pa.EtatPatrimoineId).HasColumnName("code_etat_patrimoine").IsOptional();

            // The nature is optional and has no collection back on NaturePatrimoine, so
            // code_nature_patrimoine may be null.
            HasOptional(pa => pa.NaturePatrimoine).WithMany().HasForeignKey(pa => pa.NaturePatrimoineId);

            // WithOptional lets a photo exist without a patrimoine, with its code_pa left null.
            HasMany(pa => pa.Photos).WithOptional().HasForeignKey(x => x.PatrimoineId);
            HasMany(pa => pa.PiecesJointes).WithMany().Map(m =>
            {
                // In the join table, code_pa refers to this patrimoine and code_pj to the
                // attachment; swapping them would point each column at the wrong table.
                m.MapLeftKey("code_pa");
                m.MapRightKey("code_pj");
                m.ToTable("Patrimoine_PieceJointe");
            });

            // Ignore keeps these properties out of the model, so Entity Framework expects no
            // column for them.
            Ignore(pa => pa.Text);
            Ignore(pa => pa.CompleteText);
            Ignore(pa => pa.ComputedProperties);
            Ignore(pa => pa.AffectationCourante);
            Ignore(pa => pa.CurrentDate);
            Ignore(pa => pa.CollectiviteDAffectation);
            Ignore(pa => pa.ServiceDAffectation);
            Ignore(pa => pa.CodeComplet);
            Ignore(pa => pa.Niveau);
            Ignore(pa => pa.Autorise);
            Ignore(pa => pa.Affiche);
            Ignore(pa => pa.ArchiveMobile);
        }
    }
}
