using Dalrozo.Data.Models.Configuration;
using Dalrozo.Data.Models.Licences;
using Dalrozo.Data.Models.References;
using Dalrozo.Data.Services.Interventions;
using Dalrozo.Data.SelfHosting.Filters;
using System.Linq;
using System.Net.Http;
using System.Web.Http;

namespace Dalrozo.Data.SelfHosting.Controllers.Interfaces.WS.References
{
    /// <summary>
    /// Controleur Web API des types d'activitée.
    /// </summary>
    [License(Licence.REFERENCES_NOM)]
    [IgnoreNullValuesFilter]
    public class WsTypesActiviteController : DalrozoEntityController<ITypesActiviteService, TypeActivite>
    {
        #region CONSTRUCTEURS

        /// <summary>
        /// Constructeur.
        /// </summary>
        /// <param name="context">Contexte DALROZO.</param>
        /// <param name="service">Service Web des types d'activitée.</param>
        public WsTypesActiviteController(IContext context, ITypesActiviteService service)
            : base(context, service) { }

        #endregion CONSTRUCTEURS

        #region ACTIONNAME DEFAULT

        /// <summary>
        /// Obtention de la liste complète des types d'activitée.
        /// </summary>
        [HttpGet]
        [ActionName("Default")]
        [License(Licence.WS_OBTENIR)]
        public override IQueryable<TypeActivite> Get()
        {
            // Returned as an open query so the caller's OData options are applied before
            // execution.
            return Service.Queries();
        }

        #endregion ACTIONNAME DEFAULT

        #region ACTIONNAME GETBYID

        /// <summary>
        /// Obtention d'un type d'activitée par son Id.
        /// </summary>
        /// <param name="id">Id.</param>
        /// <returns>Type d'activitée</returns>
        /// <exception cref="HttpResponseException">Les erreurs suivantes peuvent être retournées : 
        /// - Conflit détecté avec le code http OK (200).
        /// - Id incorrect avec le code http BadRequest (400).
        /// - Id non satisfaisable avec le code http RequestedRangeNotSatisfiable(416).
        /// - Introuvable avec le code http NotFound(404).</exception>
        [HttpGet]
        [ActionName("GetById")]
        [License(Licence.WS_OBTENIR)]
        public TypeActivite GetById([FromUri] int id)
        {
            // Errors for a bad or unknown id come from the service.
            return Service.GetById(id);
        }

        #endregion ACTIONNAME GETBYID

        #region ACTIONNAME GETBYLIBELLE

        /// <summary>
        /// Obtention des types d'activitée ws par leur libellé.
        /// </summary>
        /// <param name="Libelle">Libellé.</param>
        [HttpGet]
        [ActionName("GetByLibelle")]
        [License(Licence.WS_OBTENIR)]
        public IQueryable<TypeActivite> GetByCriteres([FromUri] string Libelle)
        {
            // Routed by the action name GetByLibelle, not by the method name; Libelle has no
            // default, unlike the other label lookups.
            return Service.GetByLibelle(Libelle);
        }

        #endregion ACTIONNAME GETBYLIBELLE
    }
}
