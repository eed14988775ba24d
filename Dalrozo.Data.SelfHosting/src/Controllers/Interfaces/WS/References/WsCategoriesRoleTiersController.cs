using Dalrozo.Data.Models.Licences;
using Dalrozo.Data.Models.Ressources;
using Dalrozo.Data.Services.Interfaces.WS.References;
using Dalrozo.Data.Services.References;
using Dalrozo.Data.SelfHosting.Filters;
using System.Linq;
using System.Net.Http;
using System.Web.Http;

namespace Dalrozo.Data.SelfHosting.Controllers.Interfaces.WS.References
{
    /// <summary>
    /// Controleur Web API des categories de role tiers.
    /// [ LECTURE SEULE ]
    /// </summary>
    [License(Licence.REFERENCES_NOM)]
    [IgnoreNullValuesFilter]
    public class WsCategoriesRoleTiersController : DalrozoEntityController<ICategoriesRoleTiersWSService, CategorieRoleTiersWS>
    {
        #region CONSTRUCTEURS

        /// <summary>
        /// Constructeur.
        /// </summary>
        /// <param name="context">Contexte DALROZO.</param>
        /// <param name="service">Service Web des catégories de rôle tiers.</param>
        public WsCategoriesRoleTiersController(IContext context, ICategoriesRoleTiersWSService service)
            : base(context, service) { }

        #endregion CONSTRUCTEURS

        #region ACTIONNAME DEFAULT

        /// <summary>
        /// Obtention de la liste complète des catégories de rôle tiers.
        /// </summary>
        [HttpGet]
        [ActionName("Default")]
        [License(Licence.WS_OBTENIR)]
        public override IQueryable<CategorieRoleTiersWS> Get()
        {
            // This controller is read-only; only queries are exposed, and the full list stays
            // deferred.
            return Service.Queries();
        }

        #endregion ACTIONNAME DEFAULT

        #region ACTIONNAME GETBYID

        /// <summary>
        /// Obtention d'une catégorie de rôle tiers par son Id.
        /// </summary>
        /// <param name="Id">Id.</param>
        /// <returns>Catégorie de rôle tiers.</returns>
        /// <exception cref="HttpResponseException">Les erreurs suivantes peuvent être retournées : 
        /// - Conflit détecté avec le code http OK (200).
        /// - Id incorrect avec le code http BadRequest (400).
        /// - Id non satisfaisable avec le code http RequestedRangeNotSatisfiable(416).
        /// - Introuvable avec le code http NotFound(404).</exception>
        [HttpGet]
        [ActionName("GetById")]
        [License(Licence.WS_OBTENIR)]
        public CategorieRoleTiersWS GetById([FromUri] int Id)
        {
            // The parameter is bound as Id with a capital letter; the service raises the errors
            // listed above.
            return Service.GetById(Id);
        }

        #endregion ACTIONNAME GETBYID

        #region ACTIONNAME GETBYLIBELLE

        /// <summary>
        /// Obtention des catégories de rôle tiers par leur libellé.
        /// </summary>
        /// <param name="Libelle">Libellé.</param>
        [HttpGet]
        [ActionName("GetByLibelle")]
        [License(Licence.WS_OBTENIR)]
        public IQueryable<CategorieRoleTiersWS> GetByCriteres([FromUri]string Libelle=null)
        {
            // Exposed as GetByLibelle despite the method name; a missing label arrives as null and
            // is handled by the service.
            return Service.GetByLibelle(Libelle);
        }

        #endregion ACTIONNAME GETBYLIBELLE
    }
}
