/*
 * Lowercases each entity set's store table name, for example Client to client. DbContextBase adds
 * it for PostgreSQL only.
 */
using System.Data.Entity.Core.Mapping;
using System.Data.Entity.Core.Metadata.Edm;
using System.Data.Entity.Infrastructure;
using System.Data.Entity.ModelConfiguration.Conventions;

namespace Dalrozo.Data.Mappings.Common
{
    public class LowercaseTableNameConvention : IStoreModelConvention<EntitySet>
    {
        public void Apply(EntitySet item, DbModel model)
        {
            item.Table = item.Table.ToLower();
        }
    }
}
