/*
 * Generic base for controllers that return entities of type E directly. It offers Default, Ids and
 * Identifiers read actions under the Obtenir license, and its write flags stay false unless a
 * subclass sets them. A helper lists a parent-child set in tree order.
 */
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
	public abstract partial class DalrozoEntityController<S, E> : DalrozoApiController<S> where S : IService<E> where E : Entity
	{
		public DalrozoEntityController(IContext context, S service) : base (context, service)
		{}

		protected virtual bool CanPost => false;
		protected virtual bool CanPut => false;
		protected virtual bool CanDelete => false;

		protected IQueryable<E> GetFlattenedTree(Func<E, int?> getParentId, IQueryable<E> query = null)
			=> GetFlattenedTree(getParentId, query, null).AsQueryable();

		/// <summary>
		/// Yields each item whose parent id equals parentId, with null matching only null, and
		/// after each item its whole subtree. The list is read once and passed down, so deeper
		/// levels scan it in memory. Items whose parent is absent are never reached. For example,
		/// rows 1(null), 2(1), 3(null) give 1, 2, 3.
		/// </summary>
		private IEnumerable<E> GetFlattenedTree(Func<E, int?> getParentId, IEnumerable<E> query = null, int? parentId = null)
		{
			if (null == query)
				query = this.Get();

			if (query is IQueryable<E>)
				query = query.ToList();

			foreach (var item in query.Where(x => getParentId(x).GetValueOrDefault() == parentId.GetValueOrDefault()
				&& getParentId(x).HasValue == parentId.HasValue))
			{
				yield return item;

				foreach (var child in GetFlattenedTree(getParentId, query, item.Id))
					yield return child;
			}
		}

		[HttpGet]
		[ActionName("Default")]
		[License("Obtenir")]
		public virtual IQueryable<E> Get() => Get(null);

		[HttpGet]
		[ActionName("Ids")]
		[License("Obtenir")]
		public virtual IEnumerable<int> GetIds()
			=> Service.GetIds();

		[HttpGet]
		[ActionName("Identifiers")]
		[License("Obtenir")]
		public virtual IQueryable<KeyValuePair<string, ICollection<int>>> GetIdentifiers()
			=> GetIdentifiers(Get());
	}
}
