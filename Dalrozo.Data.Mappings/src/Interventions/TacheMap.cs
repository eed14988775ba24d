/*
 * Maps the Tache entity onto the Taches table: its number, amounts and work state, its optional
 * executing service, activity type and activity nature. It also maps the collections that point
 * back at a task: agent hours, vehicle hours, miscellaneous supplies, equipment rows and attached
 * files. The first four of these collections use an optional TacheId key, so their rows can also
 * exist without a task.
 */
using System.Data.Entity.ModelConfiguration.Conventions;
using Dalrozo.Data.Mappings.Common;
using Dalrozo.Data.Models.Commun;
using Dalrozo.Data.Models.Configuration;
using Dalrozo.Data.Models.Interventions;
using Dalrozo.Data.Models.Patrimoine;
using Dalrozo.Data.Models.Ressources;
using Dalrozo.Data.Models.References;

namespace Dalrozo.Data.Mappings.Interventions
{
    public class TacheMap : DalrozoEntityTypeConfiguration<Tache>
    {
        public TacheMap()
        {
            this.ToTable("Taches");

            this.Property(t => t.Id).HasColumnName("code_tache");
            // Unlike on Intervention, Objet is optional here and limited to 50 characters, while
            // Numero is required with the same limit.
            this.Property(t => t.Objet).HasColumnName("objet_tache").HasMaxLength(50);
            this.Property(t => t.Numero).HasColumnName("numero_tache").HasMaxLength(50).IsRequired();
            // TypeTache is excluded from the model, so it has no column and is never read from or
            // written to the database.
            this.Ignore(t => t.TypeTache);

            this.Property(t => t.ServiceExecutantId).HasColumnName("code_tiers_executant");
            this.HasOptional(t => t.ServiceExecutant).WithMany().HasForeignKey(t => t.ServiceExecutantId);

            this.Property(t => t.TypeActiviteId).HasColumnName("code_type_activite");
            this.HasOptional(t => t.TypeActivite).WithMany().HasForeignKey(bt => bt.TypeActiviteId);

            this.Property(t => t.NatureActiviteId).HasColumnName("code_nature_activite");
            this.HasOptional(t => t.NatureActivite).WithMany().HasForeignKey(i => i.NatureActiviteId);

            this.Property(t => t.Date).HasColumnName("date_tache");

            this.Property(t => t.MontantFournitures).HasColumnName("montant_fournitures").IsRequired();
            this.Property(t => t.MontantMainDOeuvre).HasColumnName("montant_main_d_oeuvre").IsRequired();
            this.Property(t => t.MontantHeuresVehicule).HasColumnName("montant_heure_vehicule").IsRequired();
            this.Property(t => t.NombreDHeures).HasColumnName("nombre_heure");
            this.Property(t => t.EtatTravaux).HasColumnName("code_etat_travaux");
            this.Property(t => t.Observations).HasColumnName("observations");

            // HeuresAgent and DiversFournitures have a Tache navigation back to the task, while
            // HeuresVehicule and Equipements are configured without one.
            this.HasMany(t => t.HeuresAgent).WithOptional(ha => ha.Tache).HasForeignKey(ha => ha.TacheId);
            this.HasMany(t => t.HeuresVehicule).WithOptional().HasForeignKey(hv => hv.TacheId);
            this.HasMany(t => t.DiversFournitures).WithOptional(df => df.Tache).HasForeignKey(df => df.TacheId);

            this.HasMany(t => t.Equipements)
                .WithOptional()
                .HasForeignKey(ipa => ipa.TacheId);
            this.HasMany(t => t.PiecesJointes)
                .WithMany()
                .Map(m =>
                {
                    // Files are linked through Taches_PieceJointe, whose code_tache holds the task
                    // key and code_pj the file key, in the same way as Intervention_PieceJointe.
                    m.MapLeftKey("code_tache");
                    m.MapRightKey("code_pj");
                    m.ToTable("Taches_PieceJointe");
                });

        }
    }
}
