using Dalrozo.Data.Models.Licences;
using Dalrozo.Data.Models.Patrimoine;
using Dalrozo.Data.Services.Interventions;
using Dalrozo.Data.SelfHosting.Filters;
using System.Linq;
using System.Net.Http;
using System.Web.Http;

namespace Dalrozo.Data.SelfHosting.Controllers.Interfaces.WS.References
{
    /// <summary>
    /// Controleur Web API des modèles de controle.
    /// </summary>
    [License(Licence.REFERENCES_NOM)]
    [IgnoreNullValuesFilter]
    public class WsModelesControleController : DalrozoEntityController<IModelesControleService, ModeleControle>
    {
        #region CONSTRUCTEURS

        /// <summary>
        /// Constructeur.
        /// </summary>
        /// <param name="context">Contexte DALROZO.</param>
        /// <param name="service">Service Web des modèles de controle.</param>
        public WsModelesControleController(IContext context, IModelesControleService service)
            : base(context, service) { }

        #endregion CONSTRUCTEURS

        #region ACTIONNAME DEFAULT

        /// <summary>
        /// Obtention de la liste complète des modèles de controle.
        /// </summary>
        [HttpGet]
        [ActionName("Default")]
        [License(Licence.WS_OBTENIR)]
        public override IQueryable<ModeleControle> Get()
        {
            // Returned as a query so filtering and paging happen in the database.
            return Service.Queries();
        }

        #endregion ACTIONNAME DEFAULT

        #region ACTIONNAME GETBYID

        /// <summary>
        /// Obtention d'un modèle de controle par son Id.
        /// </summary>
        /// <param name="id">Id.</param>
        /// <returns>Modèle de controle.</returns>
        /// <exception cref="HttpResponseException">Les erreurs suivantes peuvent être retournées : 
        /// - Conflit détecté avec le code http OK (200).
        /// - Id incorrect avec le code http BadRequest (400).
        /// - Id non satisfaisable avec le code http RequestedRangeNotSatisfiable(416).
        /// - Introuvable avec le code http NotFound(404).</exception>
        [HttpGet]
        [ActionName("GetById")]
        [License(Licence.WS_OBTENIR)]
        public ModeleControle GetById([FromUri]int id)
        {
            // The service raises the errors listed above for a bad or unknown id.
            return Service.GetById(id);
        }

        #endregion ACTIONNAME GETBYID

        #region ACTIONNAME GETBYLIBELLE

        /// <summary>
        /// Obtention de modèles de controle ws par leur libellé.
        /// </summary>
        /// <param name="Libelle">Libellé.</param>
        [HttpGet]
        [ActionName("GetByLibelle")]
        [License(Licence.WS_OBTENIR)]
        public IQueryable<ModeleControle> GetByCriteres([FromUri]string Libelle)
        {
            // The action is exposed as GetByLibelle even though the method is named GetByCriteres;
            // Libelle has no default here, so the route needs it to match.
            return Service.GetByLibelle(Libelle);
        }

        #endregion ACTIONNAME GETBYLIBELLE
    }
}
