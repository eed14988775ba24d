/*
 * Store-model conventions that change the case of names EF uses in the database. They cover column
 * names and many-to-many junction table names, each in a lowercase and an uppercase form.
 * DbContextBase adds the lowercase pair for PostgreSQL connections and the uppercase pair for
 * Oracle.
 */
using System.Data.Entity.Core.Metadata.Edm;
using System.Data.Entity.Infrastructure;
using System.Data.Entity.ModelConfiguration.Conventions;

namespace Dalrozo.Data.Mappings.Common
{
    public class LowercaseColumnNameConvention : IStoreModelConvention<EdmProperty>
    {
        public void Apply(EdmProperty property, DbModel model)
        {
            // Applies to every store property: CodeClient becomes codeclient, and the uppercase
            // convention gives CODECLIENT.
            property.Name = property.Name.ToLower();
        }
    }

    public class LowercaseJunctionTableNameConvention : IStoreModelConvention<AssociationType>
    {
        /// <summary>
        /// Lower-cases junction table names. It is registered for PostgreSQL alongside the
        /// lowercase conventions.
        /// </summary>
        public void Apply(AssociationType item, DbModel model)
        {
            // Each call re-cases the table of every association set mapping in the model, not only
            // the one for item. Lowercasing an already lowercase name leaves it unchanged, so
            // repeated calls give the same result.
            foreach (var associationMap in model.ConceptualToStoreMapping.AssociationSetMappings)
            {
                var source = associationMap.AssociationSet;
                var storeTable = associationMap.StoreEntitySet;
                var ends = source.AssociationSetEnds;
                storeTable.Table = storeTable.Table.ToLower();
            }
        }
    }

    public class UppercaseJunctionTableNameConvention : IStoreModelConvention<AssociationType>
    {
        public void Apply(AssociationType item, DbModel model)
        {
            foreach (var associationMap in model.ConceptualToStoreMapping.AssociationSetMappings)
            {
                var source = associationMap.AssociationSet;
                var storeTable = associationMap.StoreEntitySet;
                var ends = source.AssociationSetEnds;
                storeTable.Table = storeTable.Table.ToUpper();
            }
        }
    }

    public class UppercaseColumnNameConvention : IStoreModelConvention<EdmProperty>
    {
        public void Apply(EdmProperty property, DbModel model)
        {
            property.Name = property.Name.ToUpper();
        }
    }
}
