/*
 * Maps TypeValeurCaracteristiqueWS onto the TypeValeurCaracteristique table, requiring both the
 * key in code_type_val_caracteristique and a label of at most 50 characters.
 */
using Dalrozo.Data.Models.Commun;
using Dalrozo.Data.Models.Configuration;

namespace Dalrozo.Data.Mappings.References
{
    public class TypeValeurCaractéristiqueWsMap : DalrozoEntityTypeConfiguration<TypeValeurCaracteristiqueWS>
    {
        public TypeValeurCaractéristiqueWsMap()
        {
            ToTable("TypeValeurCaracteristique");

            Property(i => i.Id).HasColumnName("code_type_val_caracteristique").IsRequired();
            Property(i => i.Libelle).HasColumnName("libelle").IsRequired().HasMaxLength(50);
        }
    }
}
