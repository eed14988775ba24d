/*
 * Maps ModeleCaracteristique to its table with only a key and a label of at most 50 characters;
 * Caracteristique references it optionally through code_mc.
 */
using Dalrozo.Data.Models.Commun;
using System.Data.Entity.ModelConfiguration;

namespace Dalrozo.Data.Mappings.Commun
{
    public class ModeleCaracteristiqueMap : DalrozoEntityTypeConfiguration<ModeleCaracteristique>
    {
        public ModeleCaracteristiqueMap()
        {
            ToTable("ModeleCaracteristique");
            Property(c => c.Id).HasColumnName("code_mc");
            Property(c => c.Libelle).HasColumnName("libelle").HasMaxLength(50);
        }
    }
}
