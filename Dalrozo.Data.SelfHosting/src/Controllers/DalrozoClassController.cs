/*
 * Gives controllers whose service implements IServiceBaseClass for a class entity a common base
 * that only forwards the context and service to DalrozoApiController, adding no actions.
 */
using System.Net.Http;
using System.Web.Http;
using Microsoft.AspNet.OData;
using Microsoft.AspNet.OData.Query;
using Microsoft.AspNet.OData.Routing;
using AutoMapper;
using log4net;
using Dalrozo.Data.Models;
using Dalrozo.Data.Services;
using Dalrozo.Data.SelfHosting.Filters;

namespace Dalrozo.Data.SelfHosting.Controllers
{
    public abstract class DalrozoClassController<S, E> : DalrozoApiController<S>
        where S : IServiceBaseClass<E>
        where E : class
    {
        public DalrozoClassController(IContext context, S service) : base(context, service)
        {
        }
    }
}
