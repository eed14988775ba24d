using Dalrozo.Data.Models.Licences;
using Dalrozo.Data.Models.References;
using Dalrozo.Data.Services.References;
using Dalrozo.Data.SelfHosting.Filters;
using System.Linq;
using System.Net.Http;
using System.Web.Http;
using Dalrozo.Data.Models.Patrimoine;
using Dalrozo.Data.Models.Configuration;

namespace Dalrozo.Data.SelfHosting.Controllers.Interfaces.WS.References
{
    /// <summary>
    /// Controleur Web API des natures des travaux.
    /// </summary>
    [License(Licence.REFERENCES_NOM)]
    [IgnoreNullValuesFilter]
    public class WsNaturesDesTravauxController : DalrozoEntityController<INaturesDesTravauxService, NatureDesTravaux>
    {
        #region CONSTRUCTEURS

        /// <summary>
        /// Constructeur.
        /// </summary>
        /// <param name="context">Contexte DALROZO.</param>
        /// <param name="naturesDesTravauxService">Service Web des natures des travaux.</param>
        public WsNaturesDesTravauxController(IContext context, INaturesDesTravauxService naturesDesTravauxService)
            : base(context, naturesDesTravauxService) { }

        #endregion CONSTRUCTEURS

        #region ACTIONNAME DEFAULT

        /// <summary>
        /// Obtention de la liste complète des natures des travaux.
        /// </summary>
        [HttpGet]
        [ActionName("Default")]
        [License(Licence.WS_OBTENIR)]
        public override IQueryable<NatureDesTravaux> Get()
        {
            // Returned as a deferred query so request options still apply.
            return Service.Queries();
        }

        #endregion ACTIONNAME DEFAULT

        #region ACTIONNAME GETBYID

        /// <summary>
        /// Obtention d'une nature des travaux par son Id.
        /// </summary>
        /// <param name="id">Id.</param>
        /// <returns>Nature des travaux.</returns>
        /// <exception cref="HttpResponseException">Les erreurs suivantes peuvent être retournées : 
        /// - Conflit détecté avec le code http OK (200).
        /// - Id incorrect avec le code http BadRequest (400).
        /// - Id non satisfaisable avec le code http RequestedRangeNotSatisfiable(416).
        /// - Introuvable avec le code http NotFound(404).</exception>
        [HttpGet]
        [ActionName("GetById")]
        [License(Licence.WS_OBTENIR)]
        public NatureDesTravaux GetById([FromUri]int id)
        {
            // The service raises the errors listed above.
            return Service.GetById(id);
        }

        #endregion ACTIONNAME GETBYID

        #region ACTIONNAME GETBYCRITERES

        /// <summary>
        /// Obtention des natures travaux filtrées par des critères.
        /// </summary>
        /// <param name="Libelle">Libelle.</param>
        /// <param name="ParcAuto">True si Nature Véhicule coché, False sinon.</param>
        /// <returns>Liste de nature des travaux filtrée selon les paramètres saisis. 
        /// L'absence de paramètre affiche l'ensemble de la liste.</returns>
        [HttpGet]
        [ActionName("GetByCriteres")]
        [License(Licence.WS_OBTENIR)]
        public IQueryable<NatureDesTravaux> GetByCriteres([FromUri]string Libelle = null, [FromUri]bool? ParcAuto = null)
        {
            // ParcAuto is tri-state: null leaves the filter unused, while true or false restrict
            // the result.
            return Service.GetByCriteres(Libelle, ParcAuto);
        }

        #endregion ACTIONNAME GETBYCRITERES
    }
}
