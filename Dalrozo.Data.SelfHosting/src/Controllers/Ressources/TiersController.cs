/*
 * Read endpoints for Tiers in the AteliersExecutants, AteliersExecutantsOR and ServicesDemandeurs
 * sets. Each set is offered as a list, a count computed by the service and an identifier map.
 * Magasiniers and Livreurs return UtilisateurCB records instead of Tiers.
 */
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Net.Http;
using System.Web.Http;
using System.Web.Http.Description;
using AutoMapper;
using Dalrozo.Data.Models;
using Dalrozo.Data.Models.Magasins;
using Dalrozo.Data.Models.Ressources;
using Dalrozo.Data.SelfHosting.Filters;
using Dalrozo.Data.Services.Ressources;

namespace Dalrozo.Data.SelfHosting.Controllers.Ressources
{
	[IgnoreNullValuesFilter]
	public class TiersController : DalrozoEntityController<ITiersService, Tiers>
	{
		public TiersController(IContext context, ITiersService tiersService) : base (context, tiersService)
		{}

		[HttpGet]
		[ActionName("AteliersExecutants")]
		public IQueryable<Tiers> GetAteliersExecutants()
			=> Service.GetAteliersExecutants();

		[HttpGet]
		[ActionName("AteliersExecutantsCount")]
		public int GetAteliersExecutantsCount()
			=> Service.GetAteliersExecutantsCount();

		/// <summary>
		/// Runs the base class's graph walk over the same query, so entities reached from each
		/// Tiers are listed under their own type names too.
		/// </summary>
		[HttpGet]
		[ActionName("AteliersExecutantsIdentifiers")]
		public IQueryable<KeyValuePair<string, ICollection<int>>> GetAteliersExecutantsIdentifiers()
			=> this.GetIdentifiers(this.GetAteliersExecutants());

		[HttpGet]
		[ActionName("AteliersExecutantsOR")]
		public IQueryable<Tiers> GetAteliersExecutantsOR()
			=> Service.GetAteliersExecutantsOR();

		[HttpGet]
		[ActionName("AteliersExecutantsORCount")]
		public int GetAteliersExecutantsORCount()
			=> Service.GetAteliersExecutantsORCount();

		[HttpGet]
		[ActionName("AteliersExecutantsORIdentifiers")]
		public IQueryable<KeyValuePair<string, ICollection<int>>> GetAteliersExecutantsORIdentifiers()
			=> this.GetIdentifiers(this.GetAteliersExecutantsOR());

		[HttpGet]
		[ActionName("ServicesDemandeurs")]
		public IQueryable<Tiers> GetServicesDemandeurs()
			=> Service.GetServicesDemandeursDInterventions();

		[HttpGet]
		[ActionName("ServicesDemandeursCount")]
		public int GetServicesDemandeursCount()
			=> Service.GetServicesDemandeursDInterventionsCount();

		[HttpGet]
		[ActionName("ServicesDemandeursIdentifiers")]
		public IQueryable<KeyValuePair<string, ICollection<int>>> ServicesDemandeursIdentifiers()
			=> this.GetIdentifiers(this.GetServicesDemandeurs());

		/// <summary>
		/// Filters with RoleId.ServicesDemandeurDIntervention through the generic GetServices, a
		/// different service call from the ServicesDemandeurs action above.
		/// </summary>
		[HttpGet]
		[ActionName("InterventionRequestingServices")]
		public IQueryable<Tiers> ServicesDemandeurDIntervention()
			=> Service.GetServices(RoleId.ServicesDemandeurDIntervention);

		/// <summary>
		/// Returns UtilisateurCB rather than the controller's entity type Tiers.
		/// </summary>
		[HttpGet]
		[ActionName("Magasiniers")]
		public IQueryable<UtilisateurCB> GetMagasiniers()
			=> Service.GetMagasiniers();

		[HttpGet]
		[ActionName("Livreurs")]
		public IQueryable<UtilisateurCB> GetLivreurs()
			=> Service.GetLivreurs();
	}
}
