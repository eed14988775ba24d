// Stand-in written for this project for the Swashbuckle.Core package, which is not served here.
// The configuration API: config.EnableSwagger(c => { ... }).EnableSwaggerUi();
using System;
using System.Collections.Generic;
using System.Web.Http;
using System.Web.Http.Description;
using Swashbuckle.Swagger;

namespace Swashbuckle.Application
{
    public static class HttpConfigurationExtensions
    {
        public const string DocsRouteTemplate = "swagger/docs/{apiVersion}";

        /// <summary>Serves the Swagger 2.0 document of the API at swagger/docs/{apiVersion}.</summary>
        public static SwaggerEnabledConfiguration EnableSwagger(this HttpConfiguration httpConfig, Action<SwaggerDocsConfig> configure = null)
        {
            var docsConfig = new SwaggerDocsConfig();
            configure?.Invoke(docsConfig);

            var generator = new SwaggerGenerator(httpConfig, docsConfig);
            httpConfig.Routes.MapHttpRoute("swagger_docs", DocsRouteTemplate, null, null, new SwaggerDocsHandler(generator));
            return new SwaggerEnabledConfiguration(httpConfig, generator);
        }
    }

    public class SwaggerDocsConfig
    {
        internal string Version = "v1";
        internal InfoBuilder Info = new InfoBuilder("v1", "API");
        internal Func<IEnumerable<ApiDescription>, ApiDescription> ConflictResolver;
        internal readonly Dictionary<string, BasicAuthSchemeBuilder> BasicAuthSchemes = new Dictionary<string, BasicAuthSchemeBuilder>();
        internal readonly List<IOperationFilter> OperationFilters = new List<IOperationFilter>();
        internal readonly List<string> XmlCommentsFiles = new List<string>();

        /// <summary>The one version the document describes (the {apiVersion} of its URL) and the API's title.</summary>
        public InfoBuilder SingleApiVersion(string version, string title)
        {
            Version = version;
            Info = new InfoBuilder(version, title);
            return Info;
        }

        /// <summary>Picks the action to document when several share the same path and HTTP method
        /// (Swagger 2.0 allows one operation per path and method; without a resolver that is an error).</summary>
        public void ResolveConflictingActions(Func<IEnumerable<ApiDescription>, ApiDescription> conflictingActionsResolver)
        {
            ConflictResolver = conflictingActionsResolver;
        }

        /// <summary>Declares an HTTP Basic authentication scheme in "securityDefinitions".</summary>
        public BasicAuthSchemeBuilder BasicAuth(string name)
        {
            var builder = new BasicAuthSchemeBuilder();
            BasicAuthSchemes[name] = builder;
            return builder;
        }

        /// <summary>Applies an instance of T to every operation, in the order the filters were added.</summary>
        public void OperationFilter<T>() where T : IOperationFilter, new()
        {
            OperationFilters.Add(new T());
        }

        /// <summary>Takes summaries, remarks, parameter and return descriptions from this XML documentation file
        /// (read when the document is first asked for).</summary>
        public void IncludeXmlComments(string filePath)
        {
            XmlCommentsFiles.Add(filePath);
        }
    }

    public class InfoBuilder
    {
        private readonly Info _info;

        internal InfoBuilder(string version, string title)
        {
            _info = new Info { version = version, title = title };
        }

        public InfoBuilder Description(string description)
        {
            _info.description = description;
            return this;
        }

        internal Info Build() => new Info { version = _info.version, title = _info.title, description = _info.description };
    }

    public class BasicAuthSchemeBuilder
    {
        private string _description;

        public BasicAuthSchemeBuilder Description(string description)
        {
            _description = description;
            return this;
        }

        internal SecurityScheme Build() => new SecurityScheme { type = "basic", description = _description };
    }

    public class SwaggerEnabledConfiguration
    {
        public const string UiRouteTemplate = "swagger/ui/index";

        private readonly HttpConfiguration _httpConfig;
        private readonly SwaggerGenerator _generator;

        internal SwaggerEnabledConfiguration(HttpConfiguration httpConfig, SwaggerGenerator generator)
        {
            _httpConfig = httpConfig;
            _generator = generator;
        }

        /// <summary>Serves an HTML page listing the operations at swagger/ui/index; swagger redirects there.</summary>
        public void EnableSwaggerUi()
        {
            _httpConfig.Routes.MapHttpRoute("swagger_ui", UiRouteTemplate, null, null, new SwaggerUiHandler(_generator));
            _httpConfig.Routes.MapHttpRoute("swagger_ui_shortcut", "swagger", null, null, new RedirectHandler(UiRouteTemplate));
        }
    }
}
