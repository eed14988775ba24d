/*
 * Maps Tournee onto the Tournee table, with its key in code_tournee and a required label that has
 * no length cap set here.
 */
using Dalrozo.Data.Models.References;

namespace Dalrozo.Data.Mappings.References
{
    public class TourneeMap : DalrozoEntityTypeConfiguration<Tournee>
    {
        public TourneeMap()
        {
            ToTable("Tournee");

            Property(t => t.Id).HasColumnName("code_tournee");
            Property(t => t.Libelle).HasColumnName("libelle").IsRequired();
        }
    }
}
