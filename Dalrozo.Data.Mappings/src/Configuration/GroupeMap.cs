/*
 * Maps Groupe onto the Groupe table, requiring both its code and a label of at most 50 characters.
 */
using Dalrozo.Data.Models.Configuration;

namespace Dalrozo.Data.Mappings.Configuration
{
    public class GroupeMap : DalrozoEntityTypeConfiguration<Groupe>
    {
        public GroupeMap()
        {
            ToTable("Groupe");

            Property(g => g.Id).HasColumnName("code_groupe").IsRequired();
            // HasMaxLength(50) makes Entity Framework reject longer labels at validation, before
            // they reach the database.
            Property(g => g.Libelle).HasColumnName("libelle").HasMaxLength(50).IsRequired();
        }
    }
}
