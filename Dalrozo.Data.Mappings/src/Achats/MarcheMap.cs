/*
 * Maps Marche to the Marche table, renaming columns and capping string lengths. It requires a
 * Fournisseur and a Collectivite, and names MarcheExercice as the inverse of the
 * MarcheExercice.Marche relation. A Marche is linked to many PiecesJointes through the
 * Marche_PieceJointe join table, which has no entity class of its own.
 */
using Dalrozo.Data.Models.Achats;
using Dalrozo.Data.Models.Commun;
using Dalrozo.Data.Models.Ressources;

namespace Dalrozo.Data.Mappings.Achats
{
    public class MarcheMap : DalrozoEntityTypeConfiguration<Marche>
    {
        public MarcheMap()
        {
            this.ToTable("Marche");

            this.Property(m => m.Id).HasColumnName("code_marche");
            // HasMaxLength caps the text at 4000 characters, both for validation and for the
            // column size Entity Framework would generate.
            this.Property(m => m.Description).HasColumnName("description_du_marche").HasMaxLength(4000);
            this.Property(m => m.Numero).HasColumnName("numero_de_marche").HasMaxLength(20);
            this.Property(m => m.DateDebut).HasColumnName("date_debut");
            this.Property(m => m.DateFin).HasColumnName("date_fin");
            this.Property(m => m.DateDeNotification).HasColumnName("date_de_notification");
            this.Property(m => m.DateDeCloture).HasColumnName("date_de_cloture");
            this.Property(m => m.NumeroDeLot).HasColumnName("numero_de_lot").HasMaxLength(20);
            this.Property(m => m.FournisseurId).HasColumnName("code_tiers_fournisseur");
            this.HasRequired(m => m.Fournisseur).WithMany().HasForeignKey(m => m.FournisseurId);
            this.Property(m => m.CollectiviteId).HasColumnName("code_tiers_collectivite");
            this.HasRequired(m => m.Collectivite).WithMany().HasForeignKey(m => m.CollectiviteId);
            // Only the column name is configured for ServiceGestionnaireId here; this mapping sets
            // no navigation or foreign key for it.
            this.Property(m => m.ServiceGestionnaireId).HasColumnName("code_tiers_gestionnaire");
            this.HasMany(m => m.MarcheExercice).WithRequired(me => me.Marche).HasForeignKey(m => m.MarcheId);
            // Many-to-many: code_marche holds this Marche's key and code_pj holds the
            // PieceJointe's key. Entity Framework inserts and deletes the join rows itself, and
            // WithMany() gives PieceJointe no collection back to Marche.
            this.HasMany(bt => bt.PiecesJointes).WithMany().Map(m =>
            {
                m.MapLeftKey("code_marche");
                m.MapRightKey("code_pj");
                m.ToTable("Marche_PieceJointe");
            });
        }
    }
}
