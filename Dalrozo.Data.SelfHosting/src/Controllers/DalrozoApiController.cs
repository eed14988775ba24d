/*
 * Base Web API controllers that hold the data context and, in the generic class, a service; the
 * other controllers here derive from them. The non-generic class builds Created and OK replies
 * with a Location link from the ActionApi route. It also lists the ids of every entity reachable
 * from a query, and disposes the context along with itself. The generic class adds a service and a
 * Count action that answers 0 unless overridden. It can also write mobile logs, built from an
 * entity or from free details, and these are only stored when the user service reports a device
 * id.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Reflection;
using System.Runtime.Serialization;
using System.Web.Http;
using System.Web.Http.Description;
using AutoMapper;
using Dalrozo.Data.DTOs;
using Dalrozo.Data.DTOs.Converters;
using Dalrozo.Data.Models;
using Dalrozo.Data.Models.Commun;
using Dalrozo.Data.SelfHosting.Filters;
using Dalrozo.Data.Services;
using Dalrozo.Data.Services.Configuration;

namespace Dalrozo.Data.SelfHosting.Controllers
{
	[IncludeNullValuesFilter]
	public abstract class DalrozoApiController : ApiController
	{
		public DalrozoApiController(IContext context)
		{
			Context = context;
		}

		protected IContext Context { get; private set; }

		/// <summary>
		/// Action name and operation names of the License attributes of the create and update
		/// actions.
		/// </summary>
		protected const string DefaultAction = DtoController.DefaultAction;
		protected const string CreateRoleCode = "Créer";
		protected const string UpdateRoleCode = "Modifier";

		/// <summary>
		/// Answers 201 Created with the entity as body and a Location header from the ActionApi
		/// route, filled with the entity's Id.
		/// </summary>
		protected HttpResponseMessage CreatePostResponse<T>(T entity) where T : IKey
		{
			var response = Request.CreateResponse(HttpStatusCode.Created, entity);
			response.Headers.Location = new Uri(Url.Link("ActionApi", new { id = entity.Id }));

			return response;
		}

		/// <summary>
		/// Same Location header as after a creation, but with status 200 OK.
		/// </summary>
		protected HttpResponseMessage CreatePutResponse<T>(T entity) where T : IKey
		{
			var response = Request.CreateResponse(HttpStatusCode.OK, entity);
			response.Headers.Location = new Uri(Url.Link("ActionApi", new { id = entity.Id }));

			return response;
		}

		/// <summary>
		/// Returns one pair per entity type name with the ids found under it. For example, a root
		/// of type A with id 5 whose collection holds B entities 8 and 9 gives A → [5] and B → [8,
		/// 9]. The query is listed once and the graph is walked breadth first. The property cache
		/// and visited set live only for this call.
		/// </summary>
		protected IQueryable<KeyValuePair<string, ICollection<int>>> GetIdentifiers(IQueryable<Entity> query)
		{
			var values = new Dictionary<string, ICollection<int>>();
			var properties = new Dictionary<Type, List<PropertyInfo>>();
			var visited = new HashSet<Tuple<Type, int>>();
			// Entities still to walk: a queue rather than recursion, as a graph can be deeper than the stack.
			var pending = new Queue<Entity>(query.ToList());

			while (pending.Count > 0)
				GetIdentifiers(properties, values, pending.Dequeue(), visited, pending);

			return values.AsQueryable();
		}

		/// <summary>
		/// Records the entity's id under the name of the type that Context.GetObjectType gives for
		/// its runtime type. Then, on the first visit only, it queues the non-null Entity
		/// references and collection elements found on its public properties.
		/// </summary>
		private void GetIdentifiers(IDictionary<Type, List<PropertyInfo>> properties, IDictionary<string, ICollection<int>> ids, Entity entity, ISet<Tuple<Type, int>> visited, Queue<Entity> pending)
		{
			if (null == entity)
				return;

			var entityType = entity.GetType();
			var type = Context.GetObjectType(entityType);

			var propertyName = type.Name;

			ICollection<int> collection;

			// The id is recorded before the visited check, so an entity reached along two paths
			// appears twice in its type's list.
			if (ids.TryGetValue(propertyName, out collection))
				collection.Add(entity.Id);
			else
			{
				collection = new List<int>();
				collection.Add(entity.Id);
				ids[propertyName] = collection;
			}

			// By type and id: rows read without tracking come back as new instances.
			if (!visited.Add(Tuple.Create(type, entity.Id)))
				return;

			List<PropertyInfo> entityProperties;

			// The properties to follow are found once per type and reused for every later entity
			// of that type in this walk. Properties marked IgnoreDataMember are never followed.
			if (!properties.TryGetValue(type, out entityProperties))
			{
				entityProperties = new List<PropertyInfo>();
				properties.Add(type, entityProperties);

				var baseEntityType = typeof(Entity);
				var enumerableType = typeof(IEnumerable);
				var stringType = typeof(String);

				foreach (var property in type.GetProperties(BindingFlags.Instance | BindingFlags.Public))
				{
					if (property.GetCustomAttributes(typeof(IgnoreDataMemberAttribute), false).Any())
						continue;

					var propertyType = property.PropertyType;

					// String is excluded first because it implements IEnumerable and would
					// otherwise pass the test below.
					if (propertyType.IsEnum || propertyType.IsValueType || propertyType == stringType)
						continue;

					if (baseEntityType.IsAssignableFrom(propertyType) || enumerableType.IsAssignableFrom(propertyType))
						entityProperties.Add(property);
				}
			}

			foreach (var property in entityProperties)
			{
				var value = property.GetValue(entity, null);

				if (null != value)
				{
					if (value is Entity)
						pending.Enqueue(value as Entity);
					else
					{
						// Elements are cast with as, so an element that is not an Entity is queued
						// as null and dropped by the null check when dequeued.
						foreach (var subEntity in (IEnumerable)value)
							pending.Enqueue(subEntity as Entity);
					}
				}
			}
		}

		/// <summary>
		/// The controller owns its context: disposing the controller disposes the context, whatever
		/// the value of disposing.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			base.Dispose(disposing);
			Context.Dispose();
		}
	}

	public abstract class DalrozoApiController<S> : DalrozoApiController where S : IService
	{
		public DalrozoApiController(IContext context, S service): base(context)
		{
			Service = service;
		}

		protected S Service { get; private set; }

		/// <summary>
		/// Answers 0 unless a subclass overrides it, as DalrozoDTOController and
		/// AgentsExecutantsController do.
		/// </summary>
		[HttpGet]
		[ActionName("Count")]
		public virtual int GetCount(DateTime? upsizeTs = null)
			=> 0;

		/// <summary>
		/// Entities not implementing ISupportLog are ignored. The log type comes from E, the
		/// compile-time type argument. Code falls back to oldCode when the entity's Code is null.
		/// </summary>
		protected void AddMobileLog <E>(IContext context, E entity, EntityState entityState, MobileLogStatus status, IUtilisateursService utilisateursService, string oldCode = "") where E : Entity
		{
			if (null == entity as ISupportLog)
				return;

			var mobileLog = new MobileLog()
			{
				Etat = entityState,
				Statut = status,
				EntityType = GetMobileLogEntityType(typeof(E)),
				EntityId = entity.Id.ToString(),
				DateSaisie = (entity as ISupportLog).DateSaisie,
				Code = (entity as ISupportLog).Code ?? oldCode,
				Libelle = (entity as ISupportLog).Libelle,
				Valeur = (entity as ISupportLog).Valeur,
			};

			AddMobileLog(context, mobileLog, utilisateursService);
		}

		protected void AddMobileLog(IContext context, MobileLogStatus status, MobileLogEntityType entityType, string libelle, string entity_id, IUtilisateursService utilisateursService)
		{
			var mobileLog = new MobileLog()
			{
				Etat = EntityState.None,
				Statut = status,
				EntityType = entityType,
				Libelle = libelle,
				EntityId = entity_id,
			};

			AddMobileLog(context, mobileLog, utilisateursService);
		}

		/// <summary>
		/// Nothing is written unless the user service has mobile information with a device id. The
		/// log is stamped with that device and the connected user id. SaveChanges then runs on the
		/// given context at once, which also commits anything else pending there.
		/// </summary>
		protected void AddMobileLog(IContext context, MobileLog mobileLog, IUtilisateursService utilisateursService)
		{
			if (null == utilisateursService.MobileInformation || null == utilisateursService.MobileInformation.DeviceId)
				return;

			mobileLog.DeviceId = utilisateursService.MobileInformation.DeviceId;
			mobileLog.UtilisateurId = utilisateursService.GetConnectedUserId();

			context.Insert(mobileLog, true);
			context.SaveChanges(); 
		}

		/// <summary>
		/// Matches on the simple type name, so the namespace plays no part; a name with no case,
		/// such as Vehicule, gives Unknown.
		/// </summary>
		private MobileLogEntityType GetMobileLogEntityType(Type type)
		{
			switch (type.Name)
			{
				case nameof(Models.Interventions.BonDeTravaux):
					return MobileLogEntityType.BonDeTravaux;

				case nameof(Intervention):
					return MobileLogEntityType.Intervention;

				case nameof(Models.Batiment.TacheBatiment):
					return MobileLogEntityType.TacheBatiment;

				case nameof(Models.EspaceVert.TacheEspaceVert):
					return MobileLogEntityType.TacheEspaceVert;

				case nameof(Models.Voirie.TacheVoirie):
					return MobileLogEntityType.TacheVoirie;

                case nameof(Models.Interventions.HeureAgent):
                    return MobileLogEntityType.HeureAgent;

                case nameof(Models.Interventions.HeureVehicule):
                    return MobileLogEntityType.HeureVehicule;

                case nameof(Models.Commun.PieceJointe):
                    return MobileLogEntityType.PieceJointe;

				case nameof(Models.ParcAuto.OrdreDeReparation):
					return MobileLogEntityType.OrdreDeReparation;

				case nameof(Models.Patrimoine.Batiment):
					return MobileLogEntityType.Batiment;

				case nameof(Models.Patrimoine.EspaceVert):
					return MobileLogEntityType.EspaceVert;

				case nameof(Models.Patrimoine.Voirie):
					return MobileLogEntityType.Voirie;

				case nameof(Models.Patrimoine.ElementDeclaratifPatrimoine):
					return MobileLogEntityType.ElementDeclaratifPatrimoine;

				case nameof(Models.Patrimoine.EquipementValeurCaracteristique):
					return MobileLogEntityType.EquipementValeurCaracteristique;

				case nameof(Models.Patrimoine.ElementDeclaratifPatrimoineValeurCaracteristique):
					return MobileLogEntityType.ElementDeclaratifPatrimoineValeurCaracteristique;

				case nameof(Models.Magasins.DemandeFourniture):
					return MobileLogEntityType.DemandeFourniture;

				case nameof(Models.Fluides.FFReleve):
					return MobileLogEntityType.FFReleve;

				case nameof(Models.Carburants.SPCPrise):
					return MobileLogEntityType.SPCPrise;

				case nameof(Models.Patrimoine.InterventionControle):
					return MobileLogEntityType.InterventionControle;

				default:
					return MobileLogEntityType.Unknown;
			}
		}
	}
}
