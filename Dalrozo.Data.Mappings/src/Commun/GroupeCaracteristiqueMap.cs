/*
 * Maps the GroupeCaracteristique entity onto the GroupeCaracteristique table with the Entity
 * Framework fluent API, renaming each column and requiring the category key and ordering value.
 */
using Dalrozo.Data.Models.Commun;
using Dalrozo.Data.Models.Ressources;

namespace Dalrozo.Data.Mappings.Commun
{
    public class GroupeCaracteristiqueMap : DalrozoEntityTypeConfiguration<GroupeCaracteristique>
    {
        public GroupeCaracteristiqueMap()
        {
            ToTable("GroupeCaracteristique");

            Property(cc => cc.Id).HasColumnName("code_gc");
            Property(cc => cc.CategorieId).HasColumnName("code_cat").IsRequired();
            // Libelle is capped at 50 characters, so Entity Framework validation rejects a longer
            // value on save.
            Property(cc => cc.Libelle).HasColumnName("libelle").HasMaxLength(50);
            Property(cc => cc.Ordre).HasColumnName("ordre").IsRequired();
        }
    }
}
