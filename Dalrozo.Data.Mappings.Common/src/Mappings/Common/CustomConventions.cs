/*
 * Lightweight EF conventions that fix store types by CLR type. Every decimal property gets
 * precision 21 and scale 6, which allows up to 15 digits before the point and 6 after, for example
 * 123456789012345.123456. The listed enum types are stored as int, or in the PostgreSQL variant as
 * int4, with AffectationType as int2. DbContextBase's OnModelCreating adds DecimalTypeConvention;
 * neither enum convention is added there.
 */
using Dalrozo.Data.Models.Achats;
using Dalrozo.Data.Models.Configuration;
using Dalrozo.Data.Models.Interventions;
using Dalrozo.Data.Models.Patrimoine;
using System.Data.Entity.Core.Mapping;
using System.Data.Entity.Core.Metadata.Edm;
using System.Data.Entity.Infrastructure;
using System.Data.Entity.ModelConfiguration.Conventions;

namespace Dalrozo.Data.Mappings.Common
{
    public class DecimalTypeConvention : Convention
    {
        public DecimalTypeConvention()
        {
            Properties<decimal>().Configure(c => { c.HasPrecision(21, 6); });
        }
    }

    public class EnumTypesConvention : Convention
    {
        public EnumTypesConvention()
        {
            // The same four enums as the PostgreSQL variant, with the column type named int rather
            // than int4.
            Properties<TypeTache>().Configure(c => { c.HasColumnType("int"); });
            Properties<NatureBudget>().Configure(c => { c.HasColumnType("int"); });
            Properties<TypePatrimoine>().Configure(c => { c.HasColumnType("int"); });
            Properties<TypeElement>().Configure(c => { c.HasColumnType("int"); });
        }
    }

    public class PostgreEnumTypesConvention : Convention
    {
        public PostgreEnumTypesConvention()
        {
            // Enums Integer 32 Bits
            Properties<TypeTache>().Configure(c => { c.HasColumnType("int4"); });
            Properties<NatureBudget>().Configure(c => { c.HasColumnType("int4"); });
            Properties<TypePatrimoine>().Configure(c => { c.HasColumnType("int4"); });
            Properties<TypeElement>().Configure(c => { c.HasColumnType("int4"); });
            // Enums Integer 16 Bits
            Properties<AffectationType>().Configure(c => { c.HasColumnType("int2"); });
        }
    }
}
