using Microsoft.AspNet.OData.Routing;
using Microsoft.AspNet.OData.Routing.Conventions;
using Microsoft.OData;
using Microsoft.OData.UriParser;
using System.Linq;
using System.Net.Http;
using System.Web.Http.Controllers;

namespace Dalrozo.Data.SelfHosting
{
    /// <summary>
    /// Route la lecture d'une propriété d'une entité, par exemple GET odata/PatrimoineOData(5)/Libelle
    /// ou .../Libelle/$value, vers l'action GetProperty du contrôleur, avec les valeurs de route
    /// key et propertyName. Les contrôleurs OData exposent des DTOs : ils n'ont pas une action
    /// Get{Propriété} par propriété, qu'attend la convention par défaut.
    /// </summary>
    public class CustomPropertyRoutingConvention : NavigationSourceRoutingConvention
    {
        private const string ActionName = "GetProperty";

        public override string SelectAction(Microsoft.AspNet.OData.Routing.ODataPath odataPath, HttpControllerContext controllerContext, ILookup<string, HttpActionDescriptor> actionMap)
        {
            if (odataPath == null || controllerContext == null || actionMap == null)
                return null;

            // Only reads of a property of one entity of an entity set; a controller without a
            // GetProperty action is left to the default conventions.
            if (controllerContext.Request.Method != HttpMethod.Get || !actionMap.Contains(ActionName))
                return null;
            if (odataPath.PathTemplate != "~/entityset/key/property" &&
                odataPath.PathTemplate != "~/entityset/key/cast/property" &&
                odataPath.PathTemplate != "~/entityset/key/property/$value" &&
                odataPath.PathTemplate != "~/entityset/key/cast/property/$value")
                return null;

            KeySegment keySegment = (KeySegment)odataPath.Segments[1];
            PropertySegment propertySegment = odataPath.Segments.OfType<PropertySegment>().Last();

            // The key is put back as its URI literal, which both [FromODataUri] and plain
            // binding read, for example 5 for PatrimoineOData(5).
            controllerContext.RouteData.Values[ODataRouteConstants.Key] = ODataUriUtils.ConvertToUriLiteral(keySegment.Keys.First().Value, ODataVersion.V4);
            controllerContext.RouteData.Values["propertyName"] = propertySegment.Property.Name;
            return ActionName;
        }
    }
}
