using System;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Web.Http;
using AutoMapper;
using Dalrozo.Data.Models;
using Dalrozo.Data.Services;

namespace Dalrozo.Data.SelfHosting.Controllers
{
	public partial class DalrozoDTOController<S, E, DTO>
	{
		/// <summary>
		/// Rows read by Get, GetCount and GetIdentifiers; subclasses narrow them (for example to the
		/// rows a mobile device needs).
		/// </summary>
		protected virtual IQueryable<E> Queries(DateTime? upsizeTs)
			=> Service.Queries(upsizeTs);

		/// <summary>
		/// Adds the entity mapped from the DTO through the service hooks and answers 201 with the
		/// saved row mapped back to a DTO.
		/// </summary>
		[HttpPost]
		[ActionName("Default")]
		[License("Créer")]
		public virtual HttpResponseMessage Post(DTO dto)
		{
			// Creation is refused unless a subclass opts in through CanPost.
			if (false == CanPost)
				throw new NotSupportedException();

			var entity = Service.BeforeAdd(Mapper.Map<E>(dto), dto);
			var _context = Context;

			entity = _context.Insert(entity, true);
			// OnAdded runs before saving so its changes are part of the same SaveChanges.
			Service.OnAdded(entity);

			Save(_context, entity, EntityState.Added);
			Service.OnAfterAdded(entity);

			return CreatePostResponse(Mapper.Map<DTO>(entity));
		}

		/// <summary>
		/// Maps the DTO onto the stored row of the same Id and saves it through the service hooks;
		/// an unknown Id answers 404.
		/// </summary>
		[HttpPut]
		[ActionName("Default")]
		[License("Modifier")]
		public virtual HttpResponseMessage Put(DTO dto)
		{
			// Update is refused unless a subclass opts in through CanPut.
			if (false == CanPut)
				throw new NotSupportedException();

			var entity = Service.GetById(dto.Id);

			if (null == entity)
				throw new HttpResponseException(HttpStatusCode.NotFound);

			// The stored TimeStamp is restored after mapping, so the client's value never
			// overwrites the server's.
			var timeStamp = entity.TimeStamp;
			Mapper.Map(dto, entity);
			entity.TimeStamp = timeStamp;

			entity = Service.BeforeModify(entity);

			var _context = Context;

			entity = _context.Update(entity);
			Service.OnUpdated(entity);

			Save(_context, entity, EntityState.Modified);
			Service.OnAfterUpdated(entity);

			return CreatePutResponse(Mapper.Map<DTO>(entity));
		}
	}
}
