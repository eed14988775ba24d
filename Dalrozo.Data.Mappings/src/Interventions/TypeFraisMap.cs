/*
 * Maps the TypeFrais lookup onto Type_Frais, with a required label of at most 50 characters and a
 * required rate and type.
 */
using System.Data.Entity.ModelConfiguration.Conventions;
using Dalrozo.Data.Mappings.Common;
using Dalrozo.Data.Models.Configuration;
using Dalrozo.Data.Models.Interventions;

namespace Dalrozo.Data.Mappings.Interventions
{
    public class TypeFraisMap : DalrozoEntityTypeConfiguration<TypeFrais>
    {
        public TypeFraisMap()
        {
            this.ToTable("Type_Frais");

            // The key gets its own column name, code_typefrais; IsRequired only restates that a
            // key cannot be null.
            this.Property(i => i.Id).HasColumnName("code_typefrais").IsRequired();

            this.Property(i => i.Libelle).HasColumnName("libelle_frais").IsRequired().HasMaxLength(50);
            this.Property(i => i.TauxFrais).HasColumnName("taux_frais").IsRequired();
            this.Property(i => i.Type).HasColumnName("type").IsRequired();
        }
    }
}
