// Stand-in written for this project for the Swashbuckle.Core package, which is not served here.
// The route handlers: the Swagger JSON document, a plain HTML page listing its operations (no script,
// nothing loaded from elsewhere) and the redirection of "swagger" to that page.
using System;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Web.Http;
using Newtonsoft.Json;
using Swashbuckle.Swagger;

namespace Swashbuckle.Application
{
    internal class SwaggerDocsHandler : HttpMessageHandler
    {
        private static readonly JsonSerializerSettings JsonSettings = new JsonSerializerSettings
        {
            NullValueHandling = NullValueHandling.Ignore,
            Formatting = Formatting.Indented
        };

        private readonly SwaggerGenerator _generator;

        public SwaggerDocsHandler(SwaggerGenerator generator)
        {
            _generator = generator;
        }

        protected override Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
        {
            var apiVersion = request.GetRouteData()?.Values["apiVersion"] as string;
            return Task.FromResult(Respond(() =>
            {
                var swagger = _generator.GetSwagger(request.RequestUri, apiVersion);
                return swagger == null
                    ? Text(HttpStatusCode.NotFound, "No Swagger document for API version '" + apiVersion + "'.", "text/plain")
                    : Text(HttpStatusCode.OK, JsonConvert.SerializeObject(swagger, JsonSettings), "application/json");
            }));
        }

        /// <summary>The response made by <paramref name="respond"/>, or a 500 saying why the document could not be made.</summary>
        internal static HttpResponseMessage Respond(Func<HttpResponseMessage> respond)
        {
            try
            {
                return respond();
            }
            catch (Exception ex)
            {
                return Text(HttpStatusCode.InternalServerError, "The Swagger document could not be generated: " + ex.GetBaseException().Message, "text/plain");
            }
        }

        internal static HttpResponseMessage Text(HttpStatusCode status, string text, string mediaType)
        {
            return new HttpResponseMessage(status) { Content = new StringContent(text, Encoding.UTF8, mediaType) };
        }
    }

    internal class SwaggerUiHandler : HttpMessageHandler
    {
        private readonly SwaggerGenerator _generator;

        public SwaggerUiHandler(SwaggerGenerator generator)
        {
            _generator = generator;
        }

        protected override Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
        {
            // Every request routed here gets the same generated page, built for the generator's
            // own ApiVersion whatever the request path, whereas Swashbuckle's UI handler serves
            // the embedded swagger-ui file named by the route's assetPath value.
            return Task.FromResult(SwaggerDocsHandler.Respond(() =>
                SwaggerDocsHandler.Text(HttpStatusCode.OK, Render(_generator.GetSwagger(request.RequestUri, _generator.ApiVersion)), "text/html")));
        }

        private string Render(SwaggerDocument swagger)
        {
            string E(string text) => WebUtility.HtmlEncode(text ?? "");
            var docsUrl = swagger.basePath.TrimEnd('/') + "/" + HttpConfigurationExtensions.DocsRouteTemplate.Replace("{apiVersion}", _generator.ApiVersion);

            var html = new StringBuilder();
            html.Append("<!DOCTYPE html>\n<html>\n<head>\n<meta charset=\"utf-8\">\n<title>").Append(E(swagger.info.title)).Append("</title>\n")
                .Append("<style>body{font-family:sans-serif;margin:2em}table{border-collapse:collapse;width:100%}")
                .Append("th,td{border:1px solid #ccc;padding:4px 8px;text-align:left;vertical-align:top}th{background:#eee}")
                .Append(".verb{font-weight:bold}code{font-size:95%}</style>\n</head>\n<body>\n")
                .Append("<h1>").Append(E(swagger.info.title)).Append(" <small>").Append(E(swagger.info.version)).Append("</small></h1>\n");
            if (swagger.info.description != null)
                html.Append("<p>").Append(E(swagger.info.description)).Append("</p>\n");
            html.Append("<p>Base URL: <code>").Append(E(swagger.schemes.First() + "://" + swagger.host + swagger.basePath)).Append("</code> &middot; ")
                .Append("Swagger document: <a href=\"").Append(E(docsUrl)).Append("\">").Append(E(docsUrl)).Append("</a></p>\n");

            if (swagger.securityDefinitions != null)
            {
                html.Append("<h2>Authentication</h2>\n<ul>\n");
                foreach (var scheme in swagger.securityDefinitions)
                    html.Append("<li><b>").Append(E(scheme.Key)).Append("</b> (").Append(E(scheme.Value.type)).Append(")")
                        .Append(scheme.Value.description != null ? ": " + E(scheme.Value.description) : "").Append("</li>\n");
                html.Append("</ul>\n");
            }

            var operations = swagger.paths
                .SelectMany(p => new[]
                {
                    ("get", p.Value.get), ("put", p.Value.put), ("post", p.Value.post), ("delete", p.Value.delete),
                    ("options", p.Value.options), ("head", p.Value.head), ("patch", p.Value.patch)
                }.Where(o => o.Item2 != null).Select(o => new { verb = o.Item1, path = p.Key, operation = o.Item2 }))
                .ToList();

            html.Append("<p>").Append(operations.Count).Append(" operations.</p>\n");
            foreach (var tag in operations.GroupBy(o => o.operation.tags?.FirstOrDefault() ?? "").OrderBy(g => g.Key, StringComparer.Ordinal))
            {
                html.Append("<h2>").Append(E(tag.Key)).Append("</h2>\n<table>\n<tr><th>Verb</th><th>Path</th><th>Summary</th><th>Parameters</th></tr>\n");
                foreach (var o in tag)
                {
                    html.Append("<tr><td class=\"verb\">").Append(E(o.verb.ToUpperInvariant())).Append("</td><td><code>").Append(E(o.path)).Append("</code></td><td>")
                        .Append(E(o.operation.summary));
                    if (o.operation.description != null)
                        html.Append("<br><small>").Append(E(o.operation.description)).Append("</small>");
                    html.Append("</td><td>");
                    foreach (var p in o.operation.parameters ?? Enumerable.Empty<Parameter>())
                        html.Append("<code>").Append(E(p.name)).Append("</code> (").Append(E(p.@in))
                            .Append(p.type != null ? ", " + E(p.type) : "").Append(p.required == true ? ", required" : "").Append(")")
                            .Append(p.description != null ? ": " + E(p.description) : "").Append("<br>");
                    html.Append("</td></tr>\n");
                }
                html.Append("</table>\n");
            }
            return html.Append("</body>\n</html>\n").ToString();
        }
    }

    internal class RedirectHandler : HttpMessageHandler
    {
        private readonly string _target;

        public RedirectHandler(string target)
        {
            _target = target;
        }

        protected override Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
        {
            var root = (request.GetConfiguration()?.VirtualPathRoot ?? "/").TrimEnd('/');
            var response = new HttpResponseMessage(HttpStatusCode.Redirect);
            response.Headers.Location = new Uri(request.RequestUri, root + "/" + _target);
            return Task.FromResult(response);
        }
    }
}
