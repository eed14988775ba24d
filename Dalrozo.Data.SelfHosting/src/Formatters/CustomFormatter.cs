/*
 * ODataMediaTypeFormatter subclass with no behavior of its own. The payload kinds given to its
 * constructor go to the base constructor, which fixes the OData payload kinds this formatter reads
 * and writes.
 */
using System.Net.Http;
using System.Net.Http.Headers;
using System.Collections.Concurrent;
using Microsoft.AspNet.OData.Formatter;
using Microsoft.AspNet.OData;
using Microsoft.AspNet.OData.Formatter.Serialization;
using Microsoft.AspNet.OData.Formatter.Deserialization;
using Microsoft.AspNet.OData.Routing;
using Microsoft.OData;
using Microsoft.AspNet.OData.Extensions;
using Microsoft.AspNet.OData.Query;
using Microsoft.AspNet.OData.Query.Validators;
using Microsoft.OData.Edm;
using System.Web.Http.Controllers;

namespace Dalrozo.Data.SelfHosting.Formatters
{       
    public class CustomFormatter : ODataMediaTypeFormatter
    {
        public CustomFormatter(ODataDeserializerProvider oDataDeserializerProvider, ODataSerializerProvider oDataSerializerProvider, params ODataPayloadKind[] kinds) : base(kinds)
        {
        }
    }
}
