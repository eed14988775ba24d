using Dalrozo.Data.Models.Commun;
using Dalrozo.Data.Models.Ressources;
using Dalrozo.Data.Models.Licences;
using Dalrozo.Data.Services.Patrimoine;
using Dalrozo.Data.SelfHosting.Filters;
using System.Linq;
using System.Net.Http;
using System.Web.Http;

namespace Dalrozo.Data.SelfHosting.Controllers.Interfaces.WS.References
{
    /// <summary>
    /// Controleur Web API des valeurs par défaut de caractéristiques.
    /// </summary>
    [License(Licence.REFERENCES_NOM)]
    [IgnoreNullValuesFilter]
    public class WsCaracteristiqueValeursDefautController : DalrozoEntityController<ICaracteristiqueValeurDefautService, CaracteristiqueValeurDefaut>
    {
        #region CONSTRUCTEURS

        /// <summary>
        /// Constructeur.
        /// </summary>
        /// <param name="context">Contexte DALROZO.</param>
        /// <param name="service">Service Web des Caractéristiques valeurs défaut.</param>
        public WsCaracteristiqueValeursDefautController(IContext context, ICaracteristiqueValeurDefautService service)
            : base(context, service) { }

        #endregion CONSTRUCTEURS

        #region ACTIONNAME DEFAULT

        /// <summary>
        /// Obtention de la liste complète des caractéristiques valeurs défaut.
        /// </summary>
        [HttpGet]
        [ActionName("Default")]
        [License(Licence.WS_OBTENIR)]
        public override IQueryable<CaracteristiqueValeurDefaut> Get()
        {
            // The query is left open here so that filters and paging added by the caller are
            // turned into one database query.
            return Service.Queries();
        }

        #endregion ACTIONNAME DEFAULT

        #region ACTIONNAME GETBYCARAC

        /// <summary>
        /// Obtention d'une liste de valeurs par défaut de caracteristique par son Id.
        /// </summary> 
        /// <param name="CaracteristiqueId">Id Caractéristique.</param>
        /// <returns>Liste de valeurs par défaut de caractéristique</returns>
        /// <exception cref="HttpResponseException">Les erreurs suivantes peuvent être retournées : 
        /// - Conflit détecté avec le code http OK (200).
        /// - Id incorrect avec le code http BadRequest (400).
        /// - Id non satisfaisable avec le code http RequestedRangeNotSatisfiable(416).
        /// - Introuvable avec le code http NotFound(404).</exception>
        [HttpGet]
        [ActionName("GetByCaracteristiqueId")]
        [License(Licence.WS_OBTENIR)]
        public IQueryable<CaracteristiqueValeurDefaut> GetByCaracteristiqueId([FromUri]int CaracteristiqueId)
        {
            // The id is bound from the query string under the name CaracteristiqueId, so callers
            // must use that exact parameter name; a missing value fails binding because the type
            // is not nullable.
            return Service.GetByCaracteristiqueId(CaracteristiqueId);
        }

        #endregion
    }
}
