/*
 * Adds an optional string header parameter named X-Product to every operation Swagger documents,
 * first creating the parameter list when an operation has none. CheckLicenseAttribute reads this
 * header before it falls back to User-Agent.
 */
using Swagger = Swashbuckle.Swagger;
using System.Collections.Generic;

namespace Dalrozo.Data.SelfHosting.Filters
{
    public class CustomHeaderSwaggerAttribute : Swashbuckle.Swagger.IOperationFilter
    {
        public void Apply(Swashbuckle.Swagger.Operation operation, Swashbuckle.Swagger.SchemaRegistry schemaRegistry, System.Web.Http.Description.ApiDescription apiDescription)
        {
            if (operation.parameters == null)
                operation.parameters = new List<Swagger.Parameter>();

            operation.parameters.Add(new Swagger.Parameter
            {
                name = "X-Product",
                @in = "header",
                description = "Product? (DalrozoMobile or DalrozoCB)",
                required = false,
                type = "string"
            });
        }
    }
}
