using System;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Web.Http;
using Dalrozo.Data.Models;
using Dalrozo.Data.Services;

namespace Dalrozo.Data.SelfHosting.Controllers
{
	public abstract partial class DalrozoEntityController<S, E>
	{
		/// <summary>
		/// With no timestamp every row; otherwise the rows changed after upsizeTs.
		/// </summary>
		[HttpGet]
		[ActionName("UpsizeTs")]
		[License("Obtenir")]
		public virtual IQueryable<E> Get(DateTime? upsizeTs = null)
			=> Service.Queries(upsizeTs);

		/// <summary>
		/// Adds the posted entity through the service hooks and answers 201 with the saved row.
		/// </summary>
		[HttpPost]
		[ActionName("Default")]
		[License("Créer")]
		public virtual HttpResponseMessage Post(E entity)
		{
			// Creation is refused unless a subclass opts in through CanPost.
			if (false == CanPost)
				throw new NotSupportedException();

			var _context = Context;

			entity = _context.Insert(Service.BeforeAdd(entity), true);
			// OnAdded runs before saving so its changes are part of the same SaveChanges.
			Service.OnAdded(entity);
			_context.SaveChanges();
			Service.OnAfterAdded(entity);

			return CreatePostResponse(entity);
		}

		/// <summary>
		/// Saves the posted entity as modified through the service hooks. Its TimeStamp is the
		/// one the client read, so a row changed since answers 409.
		/// </summary>
		[HttpPut]
		[ActionName("Default")]
		[License("Modifier")]
		public virtual HttpResponseMessage Put(E entity)
		{
			// Update is refused unless a subclass opts in through CanPut.
			if (false == CanPut)
				throw new NotSupportedException();

			var _context = Context;

			entity = _context.Update(Service.BeforeModify(entity));
			Service.OnUpdated(entity);
			_context.SaveChanges();
			Service.OnAfterUpdated(entity);

			return CreatePutResponse(entity);
		}

		[HttpDelete]
		[ActionName("Default")]
		[License("Supprimer")]
		public virtual void Delete(int id)
		{
			// Delete is refused unless a subclass opts in through CanDelete.
			if (false == CanDelete)
				throw new NotSupportedException();

			var entity = Service.GetById(id);

			// An unknown id is ignored silently.
			if (null != entity)
			{
				var _context = Context;

				Service.OnDeleted(entity);
				_context.Delete(entity);
				_context.SaveChanges();
			}
		}
	}
}
