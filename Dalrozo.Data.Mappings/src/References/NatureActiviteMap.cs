/*
 * Maps NatureActivite onto Nature_d_activite, with a required label and required archive and
 * request flags, plus optional number, full label and code_nature_activite_pere columns.
 */
using Dalrozo.Data.Models.References;

namespace Dalrozo.Data.Mappings.References
{
    public class NatureActiviteMap : DalrozoEntityTypeConfiguration<NatureActivite>
    {
        public NatureActiviteMap()
        {
            ToTable("Nature_d_activite");

            Property(i => i.Id).HasColumnName("code_nature_activite").IsRequired();
            Property(i => i.Numero).HasColumnName("numero").IsOptional();
            Property(i => i.Libelle).HasColumnName("libelle").IsRequired().HasMaxLength(50);
            Property(i => i.LibelleComplet).HasColumnName("libelle_complet").IsOptional().HasMaxLength(100);
            // This is a plain column with no configured relationship, so a matching row must be
            // looked up by its value.
            Property(i => i.NatureDActivitePereId).HasColumnName("code_nature_activite_pere").IsOptional();
            Property(i => i.Archive).HasColumnName("farchive").IsRequired();
            Property(i => i.RequestOnly).HasColumnName("frequestonly").IsRequired();
            // As in PatrimoineMap, Autorise is excluded from the model and is never stored.
            Ignore(pa => pa.Autorise);
        }
    }
}
