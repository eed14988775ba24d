/*
 * Serves Tiers records reduced to TiersSimple over HTTP GET. The list actions start from a Tiers
 * query from ITiersService.GetServicesLight, optionally restricted by role. They then stack a
 * Where clause for each supplied filter and hand the result to Project to shape TiersSimple rows.
 * The query is returned as IQueryable, so nothing runs until it is enumerated. GetById instead
 * maps one loaded entity with AutoMapper.
 */
using System.Linq;
using System.Web.Http;
using AutoMapper;


using Dalrozo.Data.Models.Ressources;
using Dalrozo.Data.Services;
using Dalrozo.Data.Services.Ressources;

using Dalrozo.Data.SelfHosting.Filters;

namespace Dalrozo.Data.SelfHosting.Controllers.Interfaces.WS.References
{
    [License("References")]
    [IgnoreNullValuesFilter]
    public class WsTiersSimpleController : DalrozoDTOController<ITiersService, Tiers, TiersSimple>
    {
        public WsTiersSimpleController(IContext context, ITiersService tiersService) : base(context, tiersService) { }

        [HttpGet, ActionName("Default"), License("Obtenir")]
        public override IQueryable<TiersSimple> Get() => Project(Service.GetServicesLight());

        [HttpGet, ActionName("GetById"), License("Obtenir")]
        public TiersSimple GetById([FromUri] int Id)
            => Mapper.Map<TiersSimple>(Service.GetServiceLightById(Id));

        [HttpGet, ActionName("GetByCriteres"), License("Obtenir")]
        public IQueryable<TiersSimple> GetByCriteres([FromUri] int? TypeTiersId = null, [FromUri] int? RoleId = null, [FromUri] int? CollectiviteId = null, [FromUri] string NomPrenom = null, [FromUri] string Numero = null)
        {
            // The starting set depends on RoleId: with a role the service pre-filters by it,
            // otherwise every Tiers from GetServicesLight is taken.
            IQueryable<Tiers> queryable = null;
            // The fully qualified enum name is needed because the parameter RoleId hides the
            // RoleId type inside this method; for example RoleId=3 becomes (RoleId)3 before
            // reaching the service.
            if(RoleId != null)
                queryable = Service.GetServicesLight((Dalrozo.Data.Models.Ressources.RoleId)RoleId.Value);
            else
                queryable = Service.GetServicesLight();
            // Filters are cumulative: each supplied parameter adds an AND condition, and null or
            // empty ones add none. TypeTiersId goes through int to the TypeTiers enum, so 2
            // compares against (TypeTiers)2.
            if (TypeTiersId != null)
                queryable = queryable.Where(t => t.Type == (TypeTiers)(int)TypeTiersId);

            // Keeps only Tiers linked to that exact CollectiviteId; Tiers with a null
            // CollectiviteId never match.
            if (CollectiviteId != null)
                queryable = queryable.Where(t => t.CollectiviteId != null && t.CollectiviteId == (int)CollectiviteId);

            if (!string.IsNullOrEmpty(NomPrenom))
            {
                // Case-insensitive substring match on the entity's string form: NomPrenom "dup"
                // keeps a Tiers whose ToString() is "Dupont Jean", since "DUPONT JEAN" contains
                // "DUP".
                queryable = queryable.Where(t => !string.IsNullOrEmpty(t.ToString()) && t.ToString().ToUpper().Contains(NomPrenom.ToUpper()));
            }

            if (!string.IsNullOrEmpty(Numero))
            {
                // Unlike the name filter, this is whole-value equality ignoring case: "ab12"
                // matches Numero "AB12" but not "AB123", and Tiers with no Numero are dropped.
                queryable = queryable.Where(t => !string.IsNullOrEmpty(t.Numero) && t.Numero.ToUpper() == Numero.ToUpper());
            }

            return Project(queryable);
        }

        [HttpGet, ActionName("GetAteliersExecutants"), License("Obtenir")]
        public IQueryable<TiersSimple> GetAteliersExecutants([FromUri] int? CollectiviteId = null, [FromUri] string NomPrenom = null, [FromUri] string Numero = null)
        {
            // Union merges the Artisan and ServiceExecutantInterne sets and removes duplicates, so
            // a Tiers holding both roles appears once. The filters below then apply to the merged
            // set.
            IQueryable<Tiers> queryable = Service.GetServicesLight(RoleId.Artisan).Union(Service.GetServicesLight(RoleId.ServiceExecutantInterne));
            if (CollectiviteId != null)
                queryable = queryable.Where(t => t.CollectiviteId != null && t.CollectiviteId == (int)CollectiviteId);

            if (!string.IsNullOrEmpty(NomPrenom))
            {
                queryable = queryable.Where(t => !string.IsNullOrEmpty(t.ToString()) && t.ToString().ToUpper().Contains(NomPrenom.ToUpper()));
            }

            if (!string.IsNullOrEmpty(Numero))
            {
                queryable = queryable.Where(t => !string.IsNullOrEmpty(t.Numero) && t.Numero.ToUpper() == Numero.ToUpper());
            }

            return Project(queryable);
        }


        /// <summary>
        /// Same filter chain as GetByCriteres, with the role fixed to ServiceDemandeur and no
        /// TypeTiersId filter.
        /// </summary>
        [HttpGet, ActionName("GetServicesDemandeurs"), License("Obtenir")]
        public IQueryable<TiersSimple> GetServicesDemandeurs([FromUri] int? CollectiviteId = null, [FromUri] string NomPrenom = null, [FromUri] string Numero = null)
        {
            IQueryable<Tiers> queryable = Service.GetServicesLight(RoleId.ServiceDemandeur);
            if (CollectiviteId != null)
                queryable = queryable.Where(t => t.CollectiviteId != null && t.CollectiviteId == (int)CollectiviteId);

            if (!string.IsNullOrEmpty(NomPrenom))
            {
                queryable = queryable.Where(t => !string.IsNullOrEmpty(t.ToString()) && t.ToString().ToUpper().Contains(NomPrenom.ToUpper()));
            }

            if (!string.IsNullOrEmpty(Numero))
            {
                queryable = queryable.Where(t => !string.IsNullOrEmpty(t.Numero) && t.Numero.ToUpper() == Numero.ToUpper());
            }

            return Project(queryable);
        }


        /// <summary>
        /// Same filter chain again, with the role fixed to Collaborateur.
        /// </summary>
        [HttpGet, ActionName("GetAgentsExecutants"), License("Obtenir")]
        public IQueryable<TiersSimple> GetAgentsExecutants([FromUri] int? CollectiviteId = null, [FromUri] string NomPrenom = null, [FromUri] string Numero = null)
        {
            IQueryable<Tiers> queryable = Service.GetServicesLight(RoleId.Collaborateur);
            if (CollectiviteId != null)
                queryable = queryable.Where(t => t.CollectiviteId != null && t.CollectiviteId == (int)CollectiviteId);

            if (!string.IsNullOrEmpty(NomPrenom))
            {
                queryable = queryable.Where(t => !string.IsNullOrEmpty(t.ToString()) && t.ToString().ToUpper().Contains(NomPrenom.ToUpper()));
            }

            if (!string.IsNullOrEmpty(Numero))
            {
                queryable = queryable.Where(t => !string.IsNullOrEmpty(t.Numero) && t.Numero.ToUpper() == Numero.ToUpper());
            }

            return Project(queryable);
        }
    }
}
