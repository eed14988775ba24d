/*
 * Maps Agent to table TiersAgent: the hourly rate, the three right flags and the qualification
 * code are required, the text fields have length caps, and each agent must point to a
 * Qualification through code_qualification.
 */
using System.Linq.Expressions;
using Dalrozo.Data.Models.Ressources;

namespace Dalrozo.Data.Mappings.Ressources
{
    public class AgentMap : DalrozoEntityTypeConfiguration<Agent>
    {
        public AgentMap()
        {
            ToTable("TiersAgent");

            Property(a => a.TauxHoraire)
                .HasColumnName("taux_horaire")
                .IsRequired();

            Property(a => a.QualificationId)
                .HasColumnName("code_qualification")
                .IsRequired();
            // WithMany() without an argument gives Qualification no collection of agents, so the
            // relationship can be navigated from Agent only.
            HasRequired(a => a.Qualification).WithMany().HasForeignKey(a => a.QualificationId);

            // CategorieId is mapped as a plain column, and no relationship is declared for it.
            Property(t => t.CategorieId).HasColumnName("CODE_CATEGORIE");
            // TauxHoraire is configured a second time here, and EF keeps the later column name,
            // TAUX_HORAIRE.
            Property(t => t.TauxHoraire).HasColumnName("TAUX_HORAIRE").IsRequired();
            Property(t => t.Specialite) .HasColumnName("SPECIALITE").HasMaxLength(50);
            Property(t => t.Indice).HasColumnName("INDICE").HasMaxLength(10);
            Property(t => t.DroitHabillement).HasColumnName("DROIT_HABILLEMENT").IsRequired();
            Property(t => t.DroitOutillage).HasColumnName("DROIT_OUTILLAGE").IsRequired();
            Property(t => t.DroitMateriel).HasColumnName("DROIT_MATERIEL").IsRequired();
            Property(t => t.DateEmbauche).HasColumnName("DATE_D_EMBAUCHE");
            Property(t => t.DateContrat).HasColumnName("DATE_DE_CONTRAT");
            Property(t => t.DateDepart).HasColumnName("DATE_DU_DEPART");
            Property(t => t.MotifDepart).HasColumnName("MOTIF_DU_DEPART").HasMaxLength(100);
            Property(t => t.Observations).HasColumnName("OBSERVATIONS").HasMaxLength(4000);
            Property(t => t.UpsizeTs).HasColumnName("upsize_ts").IsRequired();
        }
    }
}
