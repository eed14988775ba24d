/*
 * Maps MarcheExercice to the Marche_Exercice table with renamed columns. Each row must reference a
 * Fournisseur and a Marche, through non-nullable foreign keys.
 */
using Dalrozo.Data.Models.Achats;
using Dalrozo.Data.Models.Ressources;

namespace Dalrozo.Data.Mappings.Achats
{
    public class MarcheExerciceMap : DalrozoEntityTypeConfiguration<MarcheExercice>
    {
        public MarcheExerciceMap()
        {
            this.ToTable("Marche_Exercice");

            this.Property(me => me.Id).HasColumnName("code_marche_ex");
            this.Property(me => me.DateDebut).HasColumnName("date_debut");
            this.Property(me => me.DateFin).HasColumnName("date_fin");
            this.Property(me => me.EnCours).HasColumnName("encours");

            this.Property(me => me.FournisseurId).HasColumnName("code_tiers_fournisseur");
            // WithMany() with no argument gives Fournisseur no collection of MarcheExercice rows.
            this.HasRequired(me => me.Fournisseur).WithMany().HasForeignKey(m => m.FournisseurId);

            this.Property(me => me.MarcheId).HasColumnName("code_marche");
            // MarcheMap configures this same code_marche foreign key from the Marche side, through
            // its MarcheExercice collection.
            this.HasRequired(me => me.Marche).WithMany().HasForeignKey(m => m.MarcheId);
        }
    }
}
