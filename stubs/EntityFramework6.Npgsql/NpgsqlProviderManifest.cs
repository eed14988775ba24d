// Stand-in written for this project for the EF6 PostgreSQL provider package (EntityFramework6.Npgsql),
// which is not served here. The provider manifest: maps EDM primitive types to PostgreSQL types and back.
// The store types themselves are listed in NpgsqlProviderManifest.xml (embedded resource).

using System;
using System.Data.Entity.Core;
using System.Data.Entity.Core.Common;
using System.Data.Entity.Core.Metadata.Edm;
using System.Text;
using System.Xml;

namespace Npgsql
{
    public class NpgsqlProviderManifest : DbXmlEnabledProviderManifest
    {
        /// <summary>Escape character used in the LIKE patterns built for Contains/StartsWith/EndsWith.</summary>
        public const char LikeEscapeChar = '~';

        /// <summary>Largest length PostgreSQL accepts in varchar(n).</summary>
        private const int MaxVarcharLength = 10485760;

        public NpgsqlProviderManifest(string manifestToken)
            : base(LoadManifest())
        {
            ManifestToken = manifestToken;
        }

        /// <summary>The server version the manifest was made for, such as "15.18".</summary>
        public string ManifestToken { get; }

        private static XmlReader LoadManifest()
        {
            var stream = typeof(NpgsqlProviderManifest).Assembly.GetManifestResourceStream("Npgsql.NpgsqlProviderManifest.xml");
            return XmlReader.Create(stream);
        }

        /// <summary>
        /// This stub throws ProviderIncompatibleException for every information type, unlike the
        /// manifest of EntityFramework6.Npgsql, which returns the store schema definition and
        /// mapping when asked for them and throws only for other information types.
        /// </summary>
        protected override XmlReader GetDbInformation(string informationType)
        {
            // Store schema definitions are only used by reverse-engineering tools.
            throw new ProviderIncompatibleException("The PostgreSQL provider does not supply " + informationType + ".");
        }

        public override bool SupportsEscapingLikeArgument(out char escapeCharacter)
        {
            escapeCharacter = LikeEscapeChar;
            return true;
        }

        public override string EscapeLikeArgument(string argument)
        {
            var sb = new StringBuilder(argument.Length);
            foreach (char c in argument)
            {
                if (c == '%' || c == '_' || c == LikeEscapeChar)
                    sb.Append(LikeEscapeChar);
                sb.Append(c);
            }
            return sb.ToString();
        }

        public override bool SupportsInExpression() => true;

        /// <summary>Store type (PostgreSQL) to EDM type, keeping the facets that matter.</summary>
        public override TypeUsage GetEdmType(TypeUsage storeType)
        {
            string name = storeType.EdmType.Name.ToLowerInvariant();
            var kind = ((PrimitiveType)storeType.EdmType).PrimitiveTypeKind;
            var edm = PrimitiveType.GetEdmPrimitiveType(kind);
            switch (kind)
            {
                case PrimitiveTypeKind.String:
                    bool unicode = GetFacet(storeType, DbProviderManifest.UnicodeFacetName, true);
                    bool fixedLength = name == "bpchar";
                    int? maxLength = GetMaxLength(storeType);
                    return maxLength.HasValue && name != "text"
                        ? TypeUsage.CreateStringTypeUsage(edm, unicode, fixedLength, maxLength.Value)
                        : TypeUsage.CreateStringTypeUsage(edm, unicode, fixedLength);
                case PrimitiveTypeKind.Decimal:
                    byte precision, scale;
                    if (TryGetByteFacet(storeType, DbProviderManifest.PrecisionFacetName, out precision)
                        && TryGetByteFacet(storeType, DbProviderManifest.ScaleFacetName, out scale))
                        return TypeUsage.CreateDecimalTypeUsage(edm, precision, scale);
                    return TypeUsage.CreateDecimalTypeUsage(edm);
                case PrimitiveTypeKind.Binary:
                    return TypeUsage.CreateBinaryTypeUsage(edm, false);
                case PrimitiveTypeKind.DateTime:
                    return TypeUsage.CreateDateTimeTypeUsage(edm, GetPrecision(storeType));
                case PrimitiveTypeKind.DateTimeOffset:
                    return TypeUsage.CreateDateTimeOffsetTypeUsage(edm, GetPrecision(storeType));
                case PrimitiveTypeKind.Time:
                    return TypeUsage.CreateTimeTypeUsage(edm, GetPrecision(storeType));
                default:
                    return TypeUsage.CreateDefaultTypeUsage(edm);
            }
        }

        /// <summary>EDM type to store type: the PostgreSQL type a conceptual property gets by default.</summary>
        public override TypeUsage GetStoreType(TypeUsage edmType)
        {
            var primitive = edmType.EdmType as PrimitiveType;
            if (primitive == null)
                throw new ArgumentException("The PostgreSQL provider does not support the type " + edmType.EdmType.FullName + ".");
            switch (primitive.PrimitiveTypeKind)
            {
                case PrimitiveTypeKind.Boolean: return Default("bool");
                case PrimitiveTypeKind.Byte:
                case PrimitiveTypeKind.SByte:
                case PrimitiveTypeKind.Int16: return Default("int2");
                case PrimitiveTypeKind.Int32: return Default("int4");
                case PrimitiveTypeKind.Int64: return Default("int8");
                case PrimitiveTypeKind.Single: return Default("float4");
                case PrimitiveTypeKind.Double: return Default("float8");
                case PrimitiveTypeKind.Guid: return Default("uuid");
                case PrimitiveTypeKind.Binary:
                    return TypeUsage.CreateBinaryTypeUsage(StoreType("bytea"), false);
                case PrimitiveTypeKind.Decimal:
                    byte precision, scale;
                    if (TryGetByteFacet(edmType, DbProviderManifest.PrecisionFacetName, out precision))
                    {
                        if (!TryGetByteFacet(edmType, DbProviderManifest.ScaleFacetName, out scale))
                            scale = 0;
                        return TypeUsage.CreateDecimalTypeUsage(StoreType("numeric"), precision, scale);
                    }
                    return TypeUsage.CreateDecimalTypeUsage(StoreType("numeric"));
                case PrimitiveTypeKind.String:
                    {
                        bool unicode = GetFacet(edmType, DbProviderManifest.UnicodeFacetName, true);
                        bool fixedLength = GetFacet(edmType, DbProviderManifest.FixedLengthFacetName, false);
                        int? maxLength = GetMaxLength(edmType);
                        if (maxLength > MaxVarcharLength)
                            maxLength = null;
                        if (fixedLength)
                            return maxLength.HasValue
                                ? TypeUsage.CreateStringTypeUsage(StoreType("bpchar"), unicode, true, maxLength.Value)
                                : TypeUsage.CreateStringTypeUsage(StoreType("bpchar"), unicode, true);
                        return maxLength.HasValue
                            ? TypeUsage.CreateStringTypeUsage(StoreType("varchar"), unicode, false, maxLength.Value)
                            : TypeUsage.CreateStringTypeUsage(StoreType("text"), unicode, false);
                    }
                case PrimitiveTypeKind.DateTime:
                    return TypeUsage.CreateDateTimeTypeUsage(StoreType("timestamp"), GetPrecision(edmType));
                case PrimitiveTypeKind.DateTimeOffset:
                    return TypeUsage.CreateDateTimeOffsetTypeUsage(StoreType("timestamptz"), GetPrecision(edmType));
                case PrimitiveTypeKind.Time:
                    return TypeUsage.CreateTimeTypeUsage(StoreType("time"), GetPrecision(edmType));
                default:
                    throw new NotSupportedException("The PostgreSQL provider does not support the EDM type " + primitive.Name + ".");
            }
        }

        private PrimitiveType StoreType(string name) => StoreTypeNameToStorePrimitiveType[name];

        private TypeUsage Default(string name) => TypeUsage.CreateDefaultTypeUsage(StoreType(name));

        private static bool GetFacet(TypeUsage type, string facetName, bool defaultValue)
        {
            Facet facet;
            if (type.Facets.TryGetValue(facetName, false, out facet) && facet.Value is bool)
                return (bool)facet.Value;
            return defaultValue;
        }

        private static int? GetMaxLength(TypeUsage type)
        {
            Facet facet;
            if (type.Facets.TryGetValue(DbProviderManifest.MaxLengthFacetName, false, out facet)
                && !facet.IsUnbounded && facet.Value != null)
                return Convert.ToInt32(facet.Value);
            return null;
        }

        private static bool TryGetByteFacet(TypeUsage type, string facetName, out byte value)
        {
            Facet facet;
            if (type.Facets.TryGetValue(facetName, false, out facet) && !facet.IsUnbounded && facet.Value != null)
            {
                value = Convert.ToByte(facet.Value);
                return true;
            }
            value = 0;
            return false;
        }

        private static byte? GetPrecision(TypeUsage type)
        {
            byte precision;
            return TryGetByteFacet(type, DbProviderManifest.PrecisionFacetName, out precision) ? precision : (byte?)null;
        }
    }
}
