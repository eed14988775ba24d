/*
 * Maps the TypePatrimoineWS entity onto the Type_Patrimoine table, with a required key in
 * code_type_patrimoine and a required label of at most 50 characters.
 */
using Dalrozo.Data.Models.Configuration;
using Dalrozo.Data.Models.Patrimoine;

namespace Dalrozo.Data.Mappings.References
{
    public class TypePatrimoineGEOMap : DalrozoEntityTypeConfiguration<TypePatrimoineWS>
    {
        public TypePatrimoineGEOMap()
        {
            ToTable("Type_Patrimoine");

            Property(i => i.Id).HasColumnName("code_type_patrimoine").IsRequired();
            Property(i => i.Libelle).HasColumnName("libelle").IsRequired().HasMaxLength(50);
        }
    }
}
