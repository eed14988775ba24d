using Dalrozo.Data.DTOs.References;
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
    /// Controleur Web API des caractéristiques listes.
    /// </summary>
    [License(Licence.REFERENCES_NOM)]
    [IgnoreNullValuesFilter]
    public class WsCaracteristiqueListesController : DalrozoEntityController<ICaracteristiqueListesService, CaracteristiqueListe>
    {
        #region CONSTRUCTEURS

        /// <summary>
        /// Constructeur.
        /// </summary>
        /// <param name="context">Contexte DALROZO.</param>
        /// <param name="service">Service Web des caractéristiques listes.</param>
        public WsCaracteristiqueListesController(IContext context, ICaracteristiqueListesService service)
            : base(context, service) { }

        #endregion CONSTRUCTEURS

        #region ACTIONNAME DEFAULT

        /// <summary>
        /// Obtention de la liste complète des caractéristiques listes.
        /// </summary>
        [HttpGet]
        [ActionName("Default")]
        [License(Licence.WS_OBTENIR)]
        public override IQueryable<CaracteristiqueListe> Get()
        {
            // The query is returned without being run, so OData options from the base controller
            // can still filter and page it before it reaches the database.
            return Service.Queries();
        }

        #endregion ACTIONNAME DEFAULT

        #region ACTIONNAME GETBYID

        /// <summary>
        /// Obtention d'une caractéristique liste par son Id.
        /// </summary> 
        /// <param name="id">Id.</param>
        /// <returns>Caractéristique liste.</returns>
        /// <exception cref="HttpResponseException">Les erreurs suivantes peuvent être retournées : 
        /// - Conflit détecté avec le code http OK (200).
        /// - Id incorrect avec le code http BadRequest (400).
        /// - Id non satisfaisable avec le code http RequestedRangeNotSatisfiable(416).
        /// - Introuvable avec le code http NotFound(404).</exception>
        [HttpGet]
        [ActionName("GetById")]
        [License(Licence.WS_OBTENIR)]
        public CaracteristiqueListe GetById([FromUri]int id)
        {
            // Errors such as a bad or unknown id are raised by the service as
            // HttpResponseException, as listed above; this action adds no check of its own.
            return Service.GetById(id);
        }

        #endregion ACTIONNAME GETBYID

        #region ACTIONNAME GETBYCRITERES

        /// <summary>
        /// Obtention des caractéristiques listes filtrées par des critères.
        /// </summary>
        /// <param name="ParentId">Id caractéristiqueliste parent.</param>
        /// <param name="Libelle">Libellé.</param>
        /// <returns>Liste de caractéristiques listes filtrée selon les paramètres saisis. 
        /// L'absence de paramètre affiche l'ensemble de la liste.</returns>
        [HttpGet]
        [ActionName("GetByCriteres")]
        [License(Licence.WS_OBTENIR)]
        public IQueryable<CaracteristiqueListe> GetByCriteres([FromUri]int? ParentId = null, [FromUri]string Libelle = null)
        {
            // Both filters are optional; when both are null the service returns the whole list, as
            // the summary states.
            return Service.GetByCriteres(ParentId, Libelle);
        }

        #endregion ACTIONNAME GETBYCRITERES
    }
}
