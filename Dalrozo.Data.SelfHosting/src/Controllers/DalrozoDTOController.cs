using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Net.Http;
using System.Web.Http;
using System.Web.Http.Description;
using AutoMapper;
using Dalrozo.Data.DTOs;
using Dalrozo.Data.Models;
using Dalrozo.Data.Models.Commun;
using Dalrozo.Data.Services;
using Dalrozo.Data.Services.Configuration;

namespace Dalrozo.Data.SelfHosting.Controllers
{
	public partial class DalrozoDTOController<S, E, DTO> : DalrozoApiController<S> where S : IService<E> where E : Entity where DTO : DTOs.DTO
	{
		public DalrozoDTOController(IContext context, S service) : base (context, service)
		{ }

		protected virtual bool CanPost => false;
		protected virtual bool CanPut => false;
		protected virtual bool CanDelete => false;

		/// <summary>
		/// Maps the whole query through AutoMapper in memory, so every row is loaded before any
		/// OData or caller filtering applies. Override this to project in the database. The rows
		/// are read to the end before mapping: the lazy loads the mapping triggers then run on a
		/// free connection (PostgreSQL allows one open reader per connection).
		/// </summary>
		protected virtual IQueryable<DTO> Project(IQueryable<E> query)
			=> Mapper.Map<IEnumerable<DTO>>(query.ToList()).AsQueryable();

		[HttpGet]
		[ActionName("Default")]
		[License("Obtenir")]
		public virtual IQueryable<DTO> Get() => Get(null);

		[HttpGet]
		[ActionName("UpsizeTs")]
		public virtual IQueryable<DTO> Get(DateTime? upsizeTs = null)
			=> Project(Queries(upsizeTs));

		/// <summary>
		/// Counts by projecting every row first, so it costs as much as a full read. Subclasses
		/// with a service-side count override it.
		/// </summary>
		public override int GetCount(DateTime? upsizeTs = null)
			=> Project(Queries(upsizeTs)).Select(x => x.Id).Count();

		[HttpGet]
		[ActionName("Ids")]
		public virtual IEnumerable<int> GetIds()
			=> Service.GetIds();

		[HttpGet]
		[ActionName("Identifiers")]
		public virtual IQueryable<KeyValuePair<string, ICollection<int>>> GetIdentifiers()
			=> GetIdentifiers(Queries(null));

		[HttpDelete]
		[ActionName("Default")]
		[License("Supprimer")]
		public virtual void Delete(int id)
		{
			// Delete is refused unless a subclass opts in through CanDelete.
			if (false == CanDelete)
				throw new NotSupportedException();

			var entity = Service.GetById(id);

			// An unknown id is ignored silently, and nothing is saved or logged.
			if (null != entity)
			{
				// The code is captured before deletion so the mobile log still has a value if the
				// deleted entity's Code reads null afterwards.
				var oldCode = "";

				if (entity is ISupportLog log)
					oldCode = log.Code;

				var _context = Context;

				_context.Delete(entity);

				Save(_context, entity, EntityState.Deleted, oldCode);
			}
		}

		/// <summary>
		/// A failure of SaveChanges is recorded in an Error mobile log, if the service supports
		/// user logging, and is then rethrown to the caller.
		/// </summary>
		protected void Save(IContext context, E entity, EntityState entityState, string oldCode = "")
		{
			try
			{
				context.SaveChanges();

				if (Service is ISupportUtilisateursService utilisateursSerivce)
					AddMobileLog(context, entity, entityState, MobileLogStatus.Done, utilisateursSerivce.UtilisateursService, oldCode);
			}
			catch (Exception ex)
			{
				if (Service is ISupportUtilisateursService utilisateursSerivce)
					AddMobileLog(context, entity, entityState, MobileLogStatus.Error, utilisateursSerivce.UtilisateursService, oldCode);

				throw;
			}
		}
	}
}
