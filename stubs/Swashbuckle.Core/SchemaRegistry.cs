// Stand-in written for this project for the Swashbuckle.Core package, which is not served here.
// Turns CLR types into Swagger schemas, the way Newtonsoft.Json (with the Web API JSON formatter's
// settings) would serialize them; object types go to "definitions" and are referred to by $ref.
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;

namespace Swashbuckle.Swagger
{
    public class SchemaRegistry
    {
        private readonly JsonSerializerSettings _settings;
        private readonly IContractResolver _resolver;
        private readonly Dictionary<Type, string> _ids = new Dictionary<Type, string>();

        /// <summary>
        /// Only the serializer settings shape the schemas here; the real SchemaRegistry is also
        /// given custom type mappings, schema and model filters, and options such as describing all
        /// enums as strings, none of which exist here.
        /// </summary>
        public SchemaRegistry(JsonSerializerSettings settings)
        {
            _settings = settings ?? new JsonSerializerSettings();
            _resolver = _settings.ContractResolver ?? new DefaultContractResolver();
        }

        /// <summary>The object schemas registered so far, by id.</summary>
        public IDictionary<string, Schema> Definitions { get; } = new SortedDictionary<string, Schema>(StringComparer.Ordinal);

        /// <summary>The schema of the type: inline for simple types and collections, a $ref for object types.</summary>
        public Schema GetOrRegister(Type type)
        {
            type = Nullable.GetUnderlyingType(type) ?? type;

            var primitive = PrimitiveSchema(type);
            if (primitive != null)
                return primitive;

            if (type == typeof(object) || typeof(JToken).IsAssignableFrom(type))
                return new Schema { type = "object" };

            var contract = _resolver.ResolveContract(type);
            switch (contract)
            {
                case JsonDictionaryContract dictionary:
                    return new Schema { type = "object", additionalProperties = GetOrRegister(dictionary.DictionaryValueType ?? typeof(object)) };
                case JsonArrayContract array:
                    return new Schema { type = "array", items = GetOrRegister(array.CollectionItemType ?? typeof(object)) };
                case JsonStringContract _:
                    return new Schema { type = "string" };
                case JsonObjectContract obj:
                    return new Schema { @ref = "#/definitions/" + Register(type, obj) };
                default:
                    return new Schema { type = "object" };
            }
        }

        private string Register(Type type, JsonObjectContract contract)
        {
            if (_ids.TryGetValue(type, out var id))
                return id;

            id = FriendlyId(type);
            // A second type with the same short id falls back to its full name; the real
            // Swashbuckle throws an InvalidOperationException about conflicting schema ids
            // instead, which its UseFullTypeNameInSchemaIds setting avoids.
            if (Definitions.ContainsKey(id))
                id = type.FullName.Replace('+', '.');

            // Registered before the properties are walked, so that a type that refers to itself ends;
            // the properties keep the order of the JSON contract.
            _ids[type] = id;
            var schema = new Schema { type = "object", properties = new Dictionary<string, Schema>() };
            Definitions[id] = schema;

            foreach (var property in contract.Properties.Where(p => !p.Ignored))
            {
                schema.properties[property.PropertyName] = GetOrRegister(property.PropertyType);
                bool requiredAttribute = property.AttributeProvider?.GetAttributes(true)
                    .Any(a => a.GetType().Name == "RequiredAttribute") ?? false;
                if (requiredAttribute || property.Required == Required.Always || property.Required == Required.AllowNull)
                    (schema.required = schema.required ?? new List<string>()).Add(property.PropertyName);
            }
            return id;
        }

        private Schema PrimitiveSchema(Type type)
        {
            if (type.IsEnum)
            {
                if (_settings.Converters.OfType<StringEnumConverter>().Any())
                    return new Schema { type = "string", @enum = Enum.GetNames(type).Cast<object>().ToList() };
                var underlying = Enum.GetUnderlyingType(type);
                return new Schema
                {
                    type = "integer",
                    format = underlying == typeof(long) || underlying == typeof(ulong) ? "int64" : "int32",
                    @enum = Enum.GetValues(type).Cast<object>().Select(v => Convert.ChangeType(v, underlying)).ToList()
                };
            }

            switch (Type.GetTypeCode(type))
            {
                case TypeCode.Boolean: return new Schema { type = "boolean" };
                case TypeCode.Byte:
                case TypeCode.SByte:
                case TypeCode.Int16:
                case TypeCode.UInt16:
                case TypeCode.Int32:
                case TypeCode.UInt32: return new Schema { type = "integer", format = "int32" };
                case TypeCode.Int64:
                case TypeCode.UInt64: return new Schema { type = "integer", format = "int64" };
                case TypeCode.Single: return new Schema { type = "number", format = "float" };
                case TypeCode.Double:
                case TypeCode.Decimal: return new Schema { type = "number", format = "double" };
                case TypeCode.Char:
                case TypeCode.String: return new Schema { type = "string" };
                case TypeCode.DateTime: return new Schema { type = "string", format = "date-time" };
            }
            if (type == typeof(DateTimeOffset)) return new Schema { type = "string", format = "date-time" };
            if (type == typeof(Guid)) return new Schema { type = "string", format = "uuid" };
            if (type == typeof(TimeSpan) || type == typeof(Uri)) return new Schema { type = "string" };
            if (type == typeof(byte[])) return new Schema { type = "string", format = "byte" };
            return null;
        }

        /// <summary>"Order", "List[Int32]", "KeyValuePair[String,ICollection[Int32]]".</summary>
        private static string FriendlyId(Type type)
        {
            if (!type.IsGenericType)
                return type.Name;
            var tick = type.Name.IndexOf('`');
            var name = tick < 0 ? type.Name : type.Name.Substring(0, tick);
            return name + "[" + string.Join(",", type.GetGenericArguments().Select(FriendlyId)) + "]";
        }
    }
}
