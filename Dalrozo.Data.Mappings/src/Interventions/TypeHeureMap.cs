/*
 * Maps the TypeHeure lookup onto Type_Heure as a key column, code_type_heure, and a required label
 * of at most 50 characters.
 */
using System.Data.Entity.ModelConfiguration.Conventions;
using Dalrozo.Data.Mappings.Common;
using Dalrozo.Data.Models.Configuration;
using Dalrozo.Data.Models.Interventions;

namespace Dalrozo.Data.Mappings.Interventions
{
    public class TypeHeureMap : DalrozoEntityTypeConfiguration<TypeHeure>
    {
        public TypeHeureMap()
        {
            this.ToTable("Type_Heure");

            this.Property(i => i.Id).HasColumnName("code_type_heure").IsRequired();

            this.Property(i => i.Libelle).HasColumnName("libelle_type_heure").IsRequired().HasMaxLength(50);
        }
    }
}
