/*
 * Authorizes each request by product name, by bypass flags or by license lookup. The product comes
 * from the first X-Product header value or, failing that, from the first User-Agent product.
 * DalrozoMobile and DalrozoCB pass at once, as does any request whose controller or action carries
 * a LicenseAttribute with Bypass set. Otherwise the license service is taken from the request's
 * dependency scope: OData controllers are checked under a fixed key, controllers tagged OpenData
 * pass, and the rest are checked by controller and action name. A refusal sets a 401 response with
 * the shared message, then throws an exception carrying the same text.
 */
using System;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Web.Http.Controllers;
using System.Web.Http.Filters;
using System.Xml.Linq;
using Dalrozo.Data.Services.Configuration;
using log4net;
using Unity;

namespace Dalrozo.Data.SelfHosting.Filters
{
    [AttributeUsage(System.AttributeTargets.Class | System.AttributeTargets.Method)]
    public class CheckLicenseAttribute : AuthorizationFilterAttribute
    {
        public override void OnAuthorization(HttpActionContext actionContext)
        {
            string product = null;
            if (actionContext.Request.Headers.TryGetValues("X-Product", out var products))
            {
                product = products.FirstOrDefault();
            }

            if (product == null)
            {
                var userAgent = actionContext.Request.Headers.UserAgent;
                product = userAgent != null && userAgent.Any() ? userAgent.First().Product.Name : null;
            }

            // && binds tighter than ||, so the product test and each Bypass test stand alone; for
            // example User-Agent "DalrozoMobile/3.2" with no X-Product yields "DalrozoMobile" and
            // passes without any license lookup.
            if (product != null && (product == "DalrozoMobile" || product == "DalrozoCB") ||
                actionContext.ControllerContext.ControllerDescriptor.GetCustomAttributes<LicenseAttribute>()
                        .Any(l => l.Bypass) || actionContext.ActionDescriptor.GetCustomAttributes<LicenseAttribute>()
                    .Any(l => l.Bypass))
            {
                base.OnAuthorization(actionContext);
                return;
            }
            
            var core = (ILicence210Service) actionContext.Request.GetDependencyScope().GetService(typeof(ILicence210Service));            

            // BaseType is only the direct parent, and its name is matched by substring.
            if (actionContext.ControllerContext.ControllerDescriptor.ControllerType.BaseType.Name.Contains("ODataController"))
            {                
                // The key here is the fixed string MC14 paired with the action name; the
                // controller name plays no part.
                if (core.HasLicense("MC14", actionContext.ActionDescriptor.ActionName))
                {
                    base.OnAuthorization(actionContext);
                    return;
                }

                actionContext.Response = actionContext.Request.CreateResponse(HttpStatusCode.Unauthorized, Strings.PasDeLicencePourCeService);
                throw new Exception(Strings.PasDeLicencePourCeService);
            }

            if (actionContext.ControllerContext.ControllerDescriptor.ControllerType.CustomAttributes != null && actionContext.ControllerContext.ControllerDescriptor.ControllerType.CustomAttributes.Any())
            {
                if (actionContext.ControllerContext.ControllerDescriptor.ControllerType.CustomAttributes.FirstOrDefault(r => r.AttributeType.Name == "LicenseAttribute") != null)
                {
                    // ConstructorArguments[0] is the attribute's first positional argument, so
                    // [License("OpenData", false)] on the controller type matches here.
                    if (actionContext.ControllerContext.ControllerDescriptor.ControllerType.CustomAttributes.FirstOrDefault(r => r.AttributeType.Name == "LicenseAttribute").ConstructorArguments[0].Value.Equals("OpenData"))
                    {
                        base.OnAuthorization(actionContext);
                        return;
                    }
                }
            }


            if (core.HasLicense(actionContext.ControllerContext.ControllerDescriptor.ControllerName, actionContext.ActionDescriptor.ActionName))
            {
                base.OnAuthorization(actionContext);
                return;
            }

            actionContext.Response = actionContext.Request.CreateResponse(HttpStatusCode.Unauthorized, Strings.PasDeLicencePourCeService);
            throw new Exception(Strings.PasDeLicencePourCeService);
        }


    }
}
