// Stand-in written for this project for the Swashbuckle.Core package, which is not served here.
// The Swagger 2.0 document model, serialized as is by Newtonsoft.Json (null members are left out),
// and the operation filter contract.
using System.Collections.Generic;
using System.Web.Http.Description;
using Newtonsoft.Json;

namespace Swashbuckle.Swagger
{
    /// <summary>Changes an operation after it was generated from its <see cref="ApiDescription"/>.</summary>
    public interface IOperationFilter
    {
        void Apply(Operation operation, SchemaRegistry schemaRegistry, ApiDescription apiDescription);
    }

    /// <summary>
    /// Unlike Swashbuckle's SwaggerDocument, this class has no consumes, produces, parameters,
    /// responses, security, tags, externalDocs or vendorExtensions members.
    /// </summary>
    public class SwaggerDocument
    {
        public string swagger = "2.0";
        public Info info;
        public string host;
        public string basePath;
        public IList<string> schemes;
        public IDictionary<string, PathItem> paths;
        public IDictionary<string, Schema> definitions;
        public IDictionary<string, SecurityScheme> securityDefinitions;
    }

    public class Info
    {
        public string version;
        public string title;
        public string description;
    }

    public class PathItem
    {
        public Operation get;
        public Operation put;
        public Operation post;
        public Operation delete;
        public Operation options;
        public Operation head;
        public Operation patch;
    }

    public class Operation
    {
        public IList<string> tags;
        public string summary;
        public string description;
        public string operationId;
        public IList<string> consumes;
        public IList<string> produces;
        public IList<Parameter> parameters;
        public IDictionary<string, Response> responses;
        public bool? deprecated;
        public IList<IDictionary<string, IEnumerable<string>>> security;
    }

    public class Parameter
    {
        public string name;
        public string @in;
        public string description;
        public bool? required;
        public string type;
        public string format;
        public Schema items;
        public string collectionFormat;
        public object @default;
        public IList<object> @enum;
        /// <summary>Only for a parameter whose <c>in</c> is "body".</summary>
        public Schema schema;
    }

    /// <summary>
    /// Holds only these keywords, whereas Swashbuckle's Schema also carries others, such as title,
    /// allOf, readOnly and vendorExtensions.
    /// </summary>
    public class Schema
    {
        [JsonProperty("$ref")]
        public string @ref;
        public string type;
        public string format;
        public string description;
        public Schema items;
        public IDictionary<string, Schema> properties;
        public IList<string> required;
        public Schema additionalProperties;
        public IList<object> @enum;
    }

    public class Response
    {
        public string description;
        public Schema schema;
    }

    public class SecurityScheme
    {
        public string type;
        public string description;
        public string name;
        public string @in;
    }
}
