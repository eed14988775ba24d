// Stand-in written for this project for the Swashbuckle.Core package, which is not served here.
// Builds the Swagger 2.0 document from Web API's ApiExplorer: one operation per ApiDescription
// (conflicts on a path and method settled by ResolveConflictingActions), the XML comments, the
// operation filters and the security definitions.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Formatting;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Web.Http;
using System.Web.Http.Controllers;
using System.Web.Http.Description;
using Swashbuckle.Application;

namespace Swashbuckle.Swagger
{
    internal class SwaggerGenerator
    {
        private static readonly string[] Methods = { "get", "put", "post", "delete", "options", "head", "patch" };

        private readonly HttpConfiguration _httpConfig;
        private readonly SwaggerDocsConfig _config;
        private readonly Lazy<XmlComments> _xmlComments;

        public SwaggerGenerator(HttpConfiguration httpConfig, SwaggerDocsConfig config)
        {
            _httpConfig = httpConfig;
            _config = config;
            _xmlComments = new Lazy<XmlComments>(() => new XmlComments(config.XmlCommentsFiles));
        }

        public string ApiVersion => _config.Version;

        /// <summary>The document for that version, or null when the API has no such version.</summary>
        public SwaggerDocument GetSwagger(Uri requestUri, string apiVersion)
        {
            // An unknown version gives null here, whereas the real generator throws its
            // UnknownApiVersion exception.
            if (!string.Equals(apiVersion, _config.Version, StringComparison.OrdinalIgnoreCase))
                return null;

            var registry = new SchemaRegistry(_httpConfig.Formatters.JsonFormatter?.SerializerSettings);
            var usedOperationIds = new HashSet<string>(StringComparer.Ordinal);
            var paths = new Dictionary<string, PathItem>();

            var groups = _httpConfig.Services.GetApiExplorer().ApiDescriptions
                .Where(d => Methods.Contains(d.HttpMethod.Method.ToLowerInvariant()))
                .GroupBy(d => new { path = PathOf(d), method = d.HttpMethod.Method.ToLowerInvariant() })
                .OrderBy(g => g.Key.path, StringComparer.Ordinal)
                .ThenBy(g => Array.IndexOf(Methods, g.Key.method));

            foreach (var group in groups)
            {
                var apiDescription = group.Count() == 1 ? group.First() : Resolve(group, group.Key.path, group.Key.method);
                if (!paths.TryGetValue(group.Key.path, out var pathItem))
                    paths[group.Key.path] = pathItem = new PathItem();
                var operation = CreateOperation(apiDescription, group.Key.path, registry, usedOperationIds);
                switch (group.Key.method)
                {
                    case "get": pathItem.get = operation; break;
                    case "put": pathItem.put = operation; break;
                    case "post": pathItem.post = operation; break;
                    case "delete": pathItem.delete = operation; break;
                    case "options": pathItem.options = operation; break;
                    case "head": pathItem.head = operation; break;
                    case "patch": pathItem.patch = operation; break;
                }
            }

            var basePath = "/" + (_httpConfig.VirtualPathRoot ?? "").Trim('/');
            return new SwaggerDocument
            {
                info = _config.Info.Build(),
                host = requestUri.Authority,
                basePath = basePath,
                schemes = new List<string> { requestUri.Scheme },
                paths = paths,
                definitions = registry.Definitions.Count > 0 ? registry.Definitions : null,
                securityDefinitions = _config.BasicAuthSchemes.Count > 0
                    ? _config.BasicAuthSchemes.ToDictionary(s => s.Key, s => s.Value.Build())
                    : null
            };
        }

        private ApiDescription Resolve(IEnumerable<ApiDescription> conflicting, string path, string method)
        {
            if (_config.ConflictResolver == null)
                throw new NotSupportedException(string.Format(
                    "Not supported by Swagger 2.0: several operations with path '{0}' and method '{1}' ({2}). " +
                    "Use the ResolveConflictingActions setting to pick one.",
                    path, method.ToUpperInvariant(), string.Join(", ", conflicting.Select(d => d.ActionDescriptor.ControllerDescriptor.ControllerName + "." + ((d.ActionDescriptor as ReflectedHttpActionDescriptor)?.MethodInfo.Name ?? d.ActionDescriptor.ActionName)))));
            return _config.ConflictResolver(conflicting);
        }

        /// <summary>"/" + the relative path without its query string, with "{id:int}", "{id?}" and "{*rest}" written "{id}", "{rest}".</summary>
        private static string PathOf(ApiDescription apiDescription)
        {
            var path = apiDescription.RelativePath ?? "";
            var query = path.IndexOf('?');
            if (query >= 0)
                path = path.Substring(0, query);
            path = Regex.Replace(path, @"\{\*?([^}:?=]+)[^}]*\}", "{$1}");
            return "/" + path.TrimStart('/');
        }

        private Operation CreateOperation(ApiDescription apiDescription, string path, SchemaRegistry registry, HashSet<string> usedOperationIds)
        {
            var action = apiDescription.ActionDescriptor;
            var controllerName = action.ControllerDescriptor.ControllerName;
            var method = (action as ReflectedHttpActionDescriptor)?.MethodInfo;
            var member = method != null && _config.XmlCommentsFiles.Count > 0 ? _xmlComments.Value.ForMethod(method) : null;

            var operation = new Operation
            {
                tags = new List<string> { controllerName },
                summary = XmlComments.Text(member?.Element("summary")) ?? NullIfEmpty(apiDescription.Documentation),
                description = XmlComments.Text(member?.Element("remarks")),
                operationId = UniqueOperationId(controllerName + "_" + action.ActionName, apiDescription, usedOperationIds),
                parameters = new List<Parameter>(),
                responses = new Dictionary<string, Response>(),
                deprecated = method != null && method.IsDefined(typeof(ObsoleteAttribute), true) ? true : (bool?)null
            };

            foreach (var parameterDescription in apiDescription.ParameterDescriptions)
                AddParameters(operation.parameters, parameterDescription, path, member, registry);

            var body = operation.parameters.FirstOrDefault(p => p.@in == "body");
            if (body != null)
                operation.consumes = MediaTypes(apiDescription.SupportedRequestBodyFormatters);

            var responseType = apiDescription.ResponseDescription.ResponseType ?? apiDescription.ResponseDescription.DeclaredType;
            bool hasBody = responseType != null && responseType != typeof(void)
                && !typeof(HttpResponseMessage).IsAssignableFrom(responseType) && !typeof(IHttpActionResult).IsAssignableFrom(responseType);
            operation.produces = MediaTypes(apiDescription.SupportedResponseFormatters);
            // The response is always "200", even for a void action; the real generator writes
            // "204" with "No Content" when the action has no response type.
            operation.responses["200"] = new Response
            {
                description = XmlComments.Text(member?.Element("returns")) ?? NullIfEmpty(apiDescription.ResponseDescription.Documentation) ?? "OK",
                schema = hasBody ? registry.GetOrRegister(responseType) : null
            };

            // Only operation filters run; the real package also lets the configuration add
            // document and schema filters, which have no counterpart here.
            foreach (var filter in _config.OperationFilters)
                filter.Apply(operation, registry, apiDescription);

            if (operation.parameters != null && operation.parameters.Count == 0)
                operation.parameters = null;
            return operation;
        }

        private static void AddParameters(IList<Parameter> parameters, ApiParameterDescription description, string path, System.Xml.Linq.XElement member, SchemaRegistry registry)
        {
            var type = description.ParameterDescriptor?.ParameterType ?? typeof(string);
            bool optional = description.ParameterDescriptor?.IsOptional ?? false;
            var documentation = XmlComments.Text(member?.Elements("param").FirstOrDefault(p => (string)p.Attribute("name") == description.Name))
                ?? NullIfEmpty(description.Documentation);

            if (description.Source == ApiParameterSource.FromBody || (description.Source == ApiParameterSource.Unknown && !IsSimple(type)))
            {
                parameters.Add(new Parameter { name = description.Name, @in = "body", description = documentation, required = !optional, schema = registry.GetOrRegister(type) });
                return;
            }

            if (path.IndexOf("{" + description.Name + "}", StringComparison.OrdinalIgnoreCase) >= 0)
            {
                parameters.Add(SimpleParameter(description.Name, "path", documentation, true, type, registry));
                return;
            }

            if (IsSimple(type) || IsSimple(ItemType(type)))
            {
                var parameter = SimpleParameter(description.Name, "query", documentation, !optional, type, registry);
                if (optional && description.ParameterDescriptor.DefaultValue != null)
                    parameter.@default = description.ParameterDescriptor.DefaultValue;
                parameters.Add(parameter);
                return;
            }

            // A complex type bound [FromUri]: one query parameter per settable property.
            foreach (var property in type.GetProperties(BindingFlags.Public | BindingFlags.Instance).Where(p => p.CanWrite && IsSimple(p.PropertyType)))
                parameters.Add(SimpleParameter(property.Name, "query", null, false, property.PropertyType, registry));
        }

        private static Parameter SimpleParameter(string name, string location, string description, bool required, Type type, SchemaRegistry registry)
        {
            var schema = registry.GetOrRegister(type);
            return new Parameter
            {
                name = name,
                @in = location,
                description = description,
                required = required,
                type = schema.type ?? "string",
                format = schema.format,
                items = schema.items,
                collectionFormat = schema.type == "array" ? "multi" : null,
                @enum = schema.@enum
            };
        }

        /// <summary>What Web API binds from a single string: primitives, enums, string, DateTime, Guid...</summary>
        private static bool IsSimple(Type type)
        {
            if (type == null)
                return false;
            type = Nullable.GetUnderlyingType(type) ?? type;
            return type.IsPrimitive || type.IsEnum || type == typeof(string) || type == typeof(decimal)
                || TypeDescriptor.GetConverter(type).CanConvertFrom(typeof(string));
        }

        private static Type ItemType(Type type)
        {
            if (type.IsArray)
                return type.GetElementType();
            var enumerable = type.IsGenericType && type.GetGenericTypeDefinition() == typeof(IEnumerable<>)
                ? type
                : type.GetInterfaces().FirstOrDefault(i => i.IsGenericType && i.GetGenericTypeDefinition() == typeof(IEnumerable<>));
            return type == typeof(string) ? null : enumerable?.GetGenericArguments()[0];
        }

        private static IList<string> MediaTypes(IEnumerable<MediaTypeFormatter> formatters)
        {
            var types = formatters.SelectMany(f => f.SupportedMediaTypes).Select(m => m.MediaType).Distinct().ToList();
            return types.Count > 0 ? types : null;
        }

        /// <summary>Controller_Action, or Controller_ActionByParam1AndParam2 (then a number) when already taken by an overload.</summary>
        private static string UniqueOperationId(string id, ApiDescription apiDescription, HashSet<string> used)
        {
            if (used.Contains(id) && apiDescription.ParameterDescriptions.Count > 0)
                id += "By" + string.Join("And", apiDescription.ParameterDescriptions.Select(p => char.ToUpperInvariant(p.Name[0]) + p.Name.Substring(1)));
            var unique = id;
            for (int n = 2; used.Contains(unique); n++)
                unique = id + n;
            used.Add(unique);
            return unique;
        }

        private static string NullIfEmpty(string text) => string.IsNullOrWhiteSpace(text) ? null : text;
    }
}
