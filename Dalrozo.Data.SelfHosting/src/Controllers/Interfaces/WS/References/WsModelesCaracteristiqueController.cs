using Dalrozo.Data.Models.Commun;
using Dalrozo.Data.Models.Licences;
using Dalrozo.Data.Services.Commun;
using Dalrozo.Data.SelfHosting.Filters;
using System.Linq;
using System.Net.Http;
using System.Web.Http;

namespace Dalrozo.Data.SelfHosting.Controllers.Interfaces.WS.References
{
    /// <summary>
    /// Controleur Web API des modèles de caractéristiques.
    /// </summary>
    [License(Licence.REFERENCES_NOM)]
    [IgnoreNullValuesFilter]
    public class WsModelesCaracteristiqueController : DalrozoEntityController<IModelesCaracteristiqueService, ModeleCaracteristique>
    {
        #region CONSTRUCTEURS

        /// <summary>
        /// Constructeur.
        /// </summary>
        /// <param name="context">Contexte DALROZO.</param>
        /// <param name="service">Service Web des modèles de caractéristique.</param>
        public WsModelesCaracteristiqueController(IContext context, IModelesCaracteristiqueService service)
            : base(context, service) { }

        #endregion CONSTRUCTEURS

        #region ACTIONNAME DEFAULT

        /// <summary>
        /// Obtention de la liste complète des modèles de caractéristique.
        /// </summary>
        [HttpGet]
        [ActionName("Default")]
        [License(Licence.WS_OBTENIR)]
        public override IQueryable<ModeleCaracteristique> Get()
        {
            // Returned as a query so the caller's OData options run on the database side.
            return Service.Queries();
        }

        #endregion ACTIONNAME DEFAULT

        #region ACTIONNAME GETBYID

        /// <summary>
        /// Obtention d'un modèle de caractéristique par son Id.
        /// </summary>
        /// <param name="id">Id.</param>
        /// <returns>Modèle de caractéristiques</returns>
        /// <exception cref="HttpResponseException">Les erreurs suivantes peuvent être retournées : 
        /// - Conflit détecté avec le code http OK (200).
        /// - Id incorrect avec le code http BadRequest (400).
        /// - Id non satisfaisable avec le code http RequestedRangeNotSatisfiable(416).
        /// - Introuvable avec le code http NotFound(404).</exception>
        [HttpGet]
        [ActionName("GetById")]
        [License(Licence.WS_OBTENIR)]
        public ModeleCaracteristique GetById([FromUri] int id)
        {
            // Lookup errors such as an unknown id come from the service, in the forms listed in
            // the summary.
            return Service.GetById(id);
        }

        #endregion ACTIONNAME GETBYID

        #region ACTIONNAME GETBYLIBELLE

        /// <summary>
        /// Obtention d'un modèle de caractéristique par son Libelé.
        /// </summary>
        /// <param name="Libelle">Libellé.</param>
        /// <returns>Modèle de caractéristiques</returns>
        /// <exception cref="HttpResponseException">Les erreurs suivantes peuvent être retournées : 
        /// - Conflit détecté avec le code http OK (200).
        /// - Id incorrect avec le code http BadRequest (400).
        /// - Id non satisfaisable avec le code http RequestedRangeNotSatisfiable(416).
        /// - Introuvable avec le code http NotFound(404).</exception>
        [HttpGet]
        [ActionName("GetByLibelle")]
        [License(Licence.WS_OBTENIR)]
        public IQueryable<ModeleCaracteristique> GetByLibelle([FromUri] string Libelle = null)
        {
            // Libelle defaults to null, so the route answers even without a label; the service
            // decides the result for null.
            return Service.GetByLibelle(Libelle);
        }

        #endregion ACTIONNAME GETBYLIBELLE
    }
}
