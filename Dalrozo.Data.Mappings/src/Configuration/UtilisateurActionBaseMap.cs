/*
 * Holds the column mappings shared by user and group action entities. Its constructor runs before
 * each derived map's constructor, which then adds the table name, key and owner column.
 */
using Dalrozo.Data.Models.Configuration;
using System.Data.Entity;
using System.Data.Entity.ModelConfiguration;
using System.Data.Entity.ModelConfiguration.Configuration;

namespace Dalrozo.Data.Mappings.Configuration
{
    public abstract class UtilisateurActionBaseMap<T> : DalrozoTimeStampedEntityTypeConfiguration<T> where T : UtilisateurActionBase
    {
        public UtilisateurActionBaseMap()
        {
            Property(i => i.ActionId)
                .HasColumnName("code_action")
                .IsRequired();

            // All three value columns are mapped as required for every derived entity.
            Property(i => i.Valeur1)
                .HasColumnName("valeur1")
                .IsRequired();

            Property(i => i.Valeur2)
                .HasColumnName("valeur2")
                .IsRequired();

            Property(i => i.Valeur3)
                .HasColumnName("valeur3")
                .IsRequired();
        }
    }
}
