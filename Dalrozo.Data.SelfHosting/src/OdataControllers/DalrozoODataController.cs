using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Web.Http;
using AutoMapper;
using Microsoft.AspNet.OData;
using Dalrozo.Data.Models;
using Dalrozo.Data.Services;

namespace Dalrozo.Data.SelfHosting.OdataControllers
{
    /// <summary>
    /// OData feed of the entity E exposed as DTO: GET of the entity set and of one entity by key,
    /// and POST, PUT/PATCH and DELETE once a subclass opens them through CanPost, CanPut and
    /// CanDelete.
    /// </summary>
    public abstract class DalrozoODataController<S, E, DTO> : ODataController
        where S : IService<E>
        where E : Entity
        where DTO : DTOs.DTO
    {
        public DalrozoODataController(IContext context, S service)
        {
            Context = context;
            Service = service;
        }

        protected IContext Context { get; private set; }

        protected S Service { get; private set; }

        protected virtual bool CanPost => false;
        protected virtual bool CanPut => false;
        protected virtual bool CanDelete => false;

        /// <summary>
        /// Maps the rows through AutoMapper in memory; the OData query options then apply to the
        /// mapped DTOs. The rows are read first, so that the related rows the mapping loads are
        /// read once the query's reader is closed (PostgreSQL runs one command at a time).
        /// </summary>
        protected virtual IQueryable<DTO> Project(IQueryable<E> query)
            => Mapper.Map<IEnumerable<DTO>>(query.ToList()).AsQueryable();

        [EnableQuery]
        public virtual IQueryable<DTO> Get()
            => Project(Service.Queries());

        [EnableQuery]
        public virtual SingleResult<DTO> Get([FromODataUri] int key)
            => SingleResult.Create(Project(Service.Queries().Where(e => e.Id == key)));

        public virtual HttpResponseMessage Post(DTO dto)
        {
            // Creation is refused unless a subclass opts in through CanPost.
            if (false == CanPost)
                throw new NotSupportedException();

            if (!ModelState.IsValid)
                return Request.CreateErrorResponse(HttpStatusCode.BadRequest, ModelState);

            var entity = Context.Insert(Service.BeforeAdd(Mapper.Map<E>(dto), dto), true);
            // OnAdded runs before saving so its changes are part of the same SaveChanges.
            Service.OnAdded(entity);
            Context.SaveChanges();
            Service.OnAfterAdded(entity);

            return CreatePostResponse(Mapper.Map<DTO>(entity));
        }

        public virtual HttpResponseMessage Put([FromODataUri] int key, DTO dto)
        {
            if (!ModelState.IsValid)
                return Request.CreateErrorResponse(HttpStatusCode.BadRequest, ModelState);

            return Update(key, dto, x =>
            {
                dto.Id = key;
                Mapper.Map(dto, x);
            });
        }

        public virtual HttpResponseMessage Patch([FromODataUri] int key, Delta<DTO> delta)
        {
            if (!ModelState.IsValid)
                return Request.CreateErrorResponse(HttpStatusCode.BadRequest, ModelState);

            // The stored row is mapped to a DTO, the changed properties are applied to it, and
            // the result is mapped back onto the row.
            return Update(key, delta, x =>
            {
                var dto = Mapper.Map<DTO>(x);
                delta.Patch(dto);
                dto.Id = key;
                Mapper.Map(dto, x);
            });
        }

        public virtual HttpResponseMessage Delete([FromODataUri] int key)
        {
            // Delete is refused unless a subclass opts in through CanDelete.
            if (false == CanDelete)
                throw new NotSupportedException();

            var entity = Service.GetById(key);

            if (null == entity)
                return Request.CreateResponse(HttpStatusCode.NotFound);

            Service.OnDeleted(entity);
            Context.Delete(entity);
            Context.SaveChanges();

            return Request.CreateResponse(HttpStatusCode.NoContent);
        }

        /// <summary>
        /// Applies the changes to the stored row of the key and saves it through the service
        /// hooks. A missing body answers 400, an unknown key 404.
        /// </summary>
        private HttpResponseMessage Update(int key, object body, Action<E> apply)
        {
            // Update is refused unless a subclass opts in through CanPut.
            if (false == CanPut)
                throw new NotSupportedException();

            if (null == body)
                return Request.CreateResponse(HttpStatusCode.BadRequest);

            var entity = Service.GetById(key);

            if (null == entity)
                return Request.CreateResponse(HttpStatusCode.NotFound);

            // The stored TimeStamp is restored after mapping, so the client's value never
            // overwrites the server's.
            var timeStamp = entity.TimeStamp;
            apply(entity);
            entity.TimeStamp = timeStamp;

            entity = Context.Update(Service.BeforeModify(entity));
            Service.OnUpdated(entity);
            Context.SaveChanges();
            Service.OnAfterUpdated(entity);

            return Request.CreateResponse(HttpStatusCode.OK, Mapper.Map<DTO>(entity));
        }

        /// <summary>
        /// 201 with the DTO, located on the "ActionApi" route.
        /// </summary>
        protected HttpResponseMessage CreatePostResponse(DTO dto)
        {
            var response = Request.CreateResponse(HttpStatusCode.Created, dto);
            response.Headers.Location = new Uri(Url.Link("ActionApi", new { id = dto.Id }));

            return response;
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            // The controller owns the injected context and disposes it along with itself.
            Context.Dispose();
        }
    }
}
