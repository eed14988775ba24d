/*
 * Gives controllers over time-stamped entities a shared read API: both GET actions end in
 * Service.Queries, the Default action with a null timestamp and the UpsizeTs action with the
 * caller's value, and the IQueryable it yields is returned as is.
 */
using System;
using System.Net.Http;
using System.Web.Http;
using System.Linq;
using Microsoft.AspNet.OData;
using AutoMapper;
using log4net;
using Dalrozo.Data.Models;
using Dalrozo.Data.Services;
using Dalrozo.Data.SelfHosting.Filters;
using System.Web.Http.Results;

namespace Dalrozo.Data.SelfHosting.Controllers
{ 
    public abstract class DalrozoTimeStampedEntityController<S, E> : DalrozoApiController<S>
        where S : IServiceBase<E>
        where E : TimeStampedEntity
    {
        public DalrozoTimeStampedEntityController(IContext context, S service) : base(context, service)
        {           
        }

        /// <summary>
        /// All three flags return false unless a subclass overrides them.
        /// </summary>
        protected virtual bool CanPost { get { return false; } }
        protected virtual bool CanPut { get { return false; } }
        protected virtual bool CanDelete { get { return false; } }
        
        [HttpGet]
        [ActionName("Default")]
        [License("Obtenir", false)]
        public virtual IQueryable<E> Get()
        {
            // Routes through the overload so both actions share one call into Service.Queries.
            return Get(default(DateTime?));
        }

        [HttpGet]
        [ActionName("UpsizeTs")]
        [License("Obtenir", false)]
        public virtual IQueryable<E> Get(DateTime? upsizeTs = null)
        {
            return Service.Queries(upsizeTs);
        }
    }
}
