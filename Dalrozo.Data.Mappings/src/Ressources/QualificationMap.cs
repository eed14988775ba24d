/*
 * Maps Qualification to table Qualification with sequence code CodeSequence.Qualification; the
 * label (at most 50 characters), the hourly rate and the three right flags are all required.
 */
using Dalrozo.Data.Models.Configuration;
using Dalrozo.Data.Models.Ressources;

namespace Dalrozo.Data.Mappings.Ressources
{
    public class QualificationMap : DalrozoEntityTypeConfiguration<Qualification>
    {
        public QualificationMap()
        {
            ToTable("Qualification");
            CodeSequence = CodeSequence.Qualification;

            // Agent rows point to this table through their own code_qualification column, as set
            // up in AgentMap.
            Property(i => i.Id).HasColumnName("code_qualification");
            Property(i => i.Libelle).HasColumnName("libelle").IsRequired().HasMaxLength(50);
            Property(i => i.TauxHoraire).HasColumnName("taux_horaire").IsRequired();
            Property(i => i.DroitHabillement).HasColumnName("droit_habillement").IsRequired();
            Property(i => i.DroitOutillage).HasColumnName("droit_outillage").IsRequired();
            Property(i => i.DroitMateriel).HasColumnName("droit_materiel").IsRequired();
        }
    }
}
