/*
 * Serves Tiers entities over GET actions that each start from a query from ITiersService, usually
 * limited to a role, and then narrow it with optional filters. GetByCriteres lets the caller
 * choose the role or none, while the other three actions fix it. Every filter is added with Where
 * on the same IQueryable, so all supplied filters must hold at once.
 */
using Dalrozo.Data.DTOs;
using Dalrozo.Data.Models.Ressources;
using Dalrozo.Data.Services.Ressources;
using Dalrozo.Data.DTOs.Converters;
using Dalrozo.Data.SelfHosting.Filters;
using System;
using System.Linq;
using System.Web.Http;

namespace Dalrozo.Data.SelfHosting.Controllers.Interfaces.WS.References
{
	[License("References", false)]
	[IgnoreNullValuesFilter]
    public class WsTiersController : DalrozoEntityController<ITiersService, Tiers>
    {
        public WsTiersController(IContext context, ITiersService tiersService)
            : base(context, tiersService)
        {

        }

        [HttpGet]
        [ActionName("Default")]
        [License("Obtenir", false)]
        public override IQueryable<Tiers> Get()
        {
            // The parameterless GetServicesLight overload gives the full light list; the
            // role-taking overload is used by the other actions.
            return this.Service.GetServicesLight();
        }

        [HttpGet]
        [ActionName("GetById")]
        [License("Obtenir", false)]
        public Tiers GetById([FromUri] int Id)
        {
            return this.Service.GetServiceLightById(Id);
        }

        [HttpGet]
        [ActionName("GetByCriteres")]
        [License("Obtenir", false)]
        public IQueryable<Tiers> GetByCriteres(
            [FromUri] int? TypeTiersId = null,
            [FromUri] int? roleId = null,
            [FromUri] int? CollectiviteId = null,
            [FromUri] string NomPrenom = null,
            [FromUri] string Numero = null)
        {
            // The role choice comes first because every later filter is built on the query it
            // picks; roleId is cast to RoleId with no range check, so an undefined number reaches
            // the service as is.
            IQueryable<Tiers> query = null;
            if (roleId.HasValue)
            {
                query = this.Service.GetServicesLight((RoleId)roleId);
            }
            else
            {
                query = this.Service.GetServicesLight();
            }

            if (TypeTiersId.HasValue)
            {
                // TypeTiersId is cast to TypeTiers and compared with Type; for example
                // TypeTiersId=2 keeps only tiers whose Type has underlying value 2.
                query = query.Where(t => t.Type == (TypeTiers)TypeTiersId);
            }

            if (CollectiviteId.HasValue)
            {
				// Tiers with no CollectiviteId are dropped whenever this filter is given;
				// otherwise only an exact id match passes.
				query = query.Where(t => t.CollectiviteId != null && t.CollectiviteId == CollectiviteId);
			}

			if (!String.IsNullOrEmpty(NomPrenom))
            {
                // Case-insensitive substring match on the Tiers ToString text: NomPrenom "ab"
                // becomes "AB" and keeps a tiers whose upper-cased text is "XABY". An empty
                // NomPrenom skips the filter.
                query = query.Where(t => !String.IsNullOrEmpty(t.ToString()) && t.ToString().ToUpper().Contains(NomPrenom.ToUpper()));
            }

            if (!String.IsNullOrEmpty(Numero))
            {
                // Numero must match the whole number, ignoring case only: "t12" keeps "T12" but
                // not "T123"; tiers with a null or empty Numero never match.
                query = query.Where(t => !String.IsNullOrEmpty(t.Numero) && t.Numero.ToUpper() == Numero.ToUpper());
            }

            return query;
        }

        [HttpGet]
        [ActionName("GetAteliersExecutants")]
        [License("Obtenir", false)]
        public IQueryable<Tiers> GetAteliersExecutants(
            [FromUri] int? CollectiviteId = null,
            [FromUri] string NomPrenom = null,
            [FromUri] string Numero = null)
        {
            // Union joins the TechnicienPrincipal and TechnicienReferent lists as a set, so a
            // tiers in both is returned once.
            IQueryable<Tiers> query = this.Service.GetServicesLight((RoleId)RoleId.TechnicienPrincipal).Union(this.Service.GetServicesLight((RoleId)RoleId.TechnicienReferent));

            if (CollectiviteId.HasValue)
            {
                // The same filters as GetByCriteres follow, minus role and type, with identical
                // matching rules.
                query = query.Where(t => t.CollectiviteId != null && t.CollectiviteId == CollectiviteId);
            }

            if (!String.IsNullOrEmpty(NomPrenom))
            {
                query = query.Where(t => !String.IsNullOrEmpty(t.ToString()) && t.ToString().ToUpper().Contains(NomPrenom.ToUpper()));
            }

            if (!String.IsNullOrEmpty(Numero))
            {
                query = query.Where(t => !String.IsNullOrEmpty(t.Numero) && t.Numero.ToUpper() == Numero.ToUpper());
            }

            return query;
        }

        [HttpGet]
        [ActionName("GetServicesDemandeurs")]
        [License("Obtenir", false)]
        public IQueryable<Tiers> GetServicesDemandeurs(
            [FromUri] int? CollectiviteId = null,
            [FromUri] string NomPrenom = null,
            [FromUri] string Numero = null)
        {
            // Only the Administratif role is queried before the shared filters.
            IQueryable<Tiers> query = this.Service.GetServicesLight((RoleId)RoleId.Administratif);

            if (CollectiviteId.HasValue)
            {
				query = query.Where(t => t.CollectiviteId != null && t.CollectiviteId == CollectiviteId);
			}

			if (!String.IsNullOrEmpty(NomPrenom))
            {
                query = query.Where(t => !String.IsNullOrEmpty(t.ToString()) && t.ToString().ToUpper().Contains(NomPrenom.ToUpper()));
            }

            if (!String.IsNullOrEmpty(Numero))
            {
                query = query.Where(t => !String.IsNullOrEmpty(t.Numero) && t.Numero.ToUpper() == Numero.ToUpper());
            }

            return query;
        }

        [HttpGet]
        [ActionName("GetAgentsExecutants")]
        [License("Obtenir", false)]
        public IQueryable<Tiers> GetAgentsExecutants(
            [FromUri] int? CollectiviteId = null,
            [FromUri] string NomPrenom = null,
            [FromUri] string Numero = null)
        {
            // Limited to the Technicien role, then narrowed by the same collectivity, name and
            // number filters.
            IQueryable<Tiers> query = this.Service.GetServicesLight((RoleId)RoleId.Technicien);

            if (CollectiviteId.HasValue)
            {
				query = query.Where(t => t.CollectiviteId != null && t.CollectiviteId == CollectiviteId);
			}

			if (!String.IsNullOrEmpty(NomPrenom))
            {
                query = query.Where(t => !String.IsNullOrEmpty(t.ToString()) && t.ToString().ToUpper().Contains(NomPrenom.ToUpper()));
            }

            if (!String.IsNullOrEmpty(Numero))
            {
                query = query.Where(t => !String.IsNullOrEmpty(t.Numero) && t.Numero.ToUpper() == Numero.ToUpper());
            }

            return query;
        }
    }
}
