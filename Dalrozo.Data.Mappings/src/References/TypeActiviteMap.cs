/*
 * Maps TypeActivite onto Type_Activite with a required key, label, ParcAuto flag and archive flag.
 * It also maps two optional text fields: a full label of up to 100 characters and a work unit of
 * up to 20.
 */
using Dalrozo.Data.Models.References;

namespace Dalrozo.Data.Mappings.References
{
    public class TypeActiviteMap : DalrozoEntityTypeConfiguration<TypeActivite>
    {
        public TypeActiviteMap()
        {
            ToTable("Type_Activite");

            Property(i => i.Id).HasColumnName("code_type_activite").IsRequired();
            Property(i => i.Libelle).HasColumnName("libelle").IsRequired().HasMaxLength(50);
            Property(i => i.LibelleComplet).HasColumnName("libelle_complet").HasMaxLength(100);
            // Here ParcAuto is stored in activite_parc_auto, whereas NatureDesTravauxMap uses
            // nature_parcauto.
            Property(i => i.ParcAuto).HasColumnName("activite_parc_auto").IsRequired();
            Property(i => i.Archive).HasColumnName("farchive").IsRequired();
            Property(i => i.UniteTravaux).HasColumnName("unite_travaux").HasMaxLength(20).IsOptional();
        }
    }
}
