using AutoMapper;
using Dalrozo.Data.Models.Licences;
using Dalrozo.Data.Models.Patrimoine;
using Dalrozo.Data.Services.Patrimoine;
using Dalrozo.Data.SelfHosting.Filters;
using System.Linq;
using System.Net.Http;
using System.Web.Http;
using Dalrozo.Data.Models.Configuration;

namespace Dalrozo.Data.SelfHosting.Controllers.Interfaces.WS.References
{
    /// <summary>
    /// Controleur Web API des natures Patrimoine.
    /// </summary>
    [License(Licence.REFERENCES_NOM)]
    [IgnoreNullValuesFilter]
    public class WsNaturesPatrimoineController : DalrozoDTOController<INaturePatrimoineService, NaturePatrimoine, NaturePatrimoineDTO>
    {
        #region CONSTRUCTEURS

        /// <summary>
        /// Constructeur.
        /// </summary>
        /// <param name="context">Contexte DALROZO.</param>
        /// <param name="service">Service Web des natures Patrimoine.</param>
        public WsNaturesPatrimoineController(IContext context, INaturePatrimoineService service)
            : base(context, service) { }

        #endregion CONSTRUCTEURS

        #region ACTIONNAME DEFAULT

        /// <summary>
        /// Obtention de la liste complète des natures de patrimoine.
        /// </summary>
        [HttpGet]
        [ActionName("Default")]
        [License(Licence.WS_OBTENIR)]
        public override IQueryable<NaturePatrimoineDTO> Get()
        {
            // Projection keeps the mapping to NaturePatrimoineDTO inside the query rather than
            // loading whole entities.
            return Project(Service.Queries());
        }

        #endregion ACTIONNAME DEFAULT

        #region ACTIONNAME GETBYID

        /// <summary>
        /// Obtention d'une nature patrimoine par son Id.
        /// </summary>
        /// <param name="id">Id.</param>
        /// <returns>Nature patrimoine</returns>
        /// <exception cref="HttpResponseException">Les erreurs suivantes peuvent être retournées : 
        /// - Conflit détecté avec le code http OK (200).
        /// - Id incorrect avec le code http BadRequest (400).
        /// - Id non satisfaisable avec le code http RequestedRangeNotSatisfiable(416).
        /// - Introuvable avec le code http NotFound(404).</exception>
        [HttpGet]
        [ActionName("GetById")]
        [License(Licence.WS_OBTENIR)]
        public NaturePatrimoineDTO GetById([FromUri]int id)
        {
            // One entity is fetched and then mapped to a DTO in memory; what happens when none is
            // found is left to the service.
            return Mapper.Map<NaturePatrimoineDTO>(Service.GetById(id));
        }

        #endregion ACTIONNAME GETBYID

        #region ACTIONNAME GETBYCRITERES

        /// <summary>
        /// Obtention des natures patrimoine filtrées par des critères.
        /// </summary>
        /// <param name="NaturePatrimoinePereId">Id nature patrimoine parent.</param>
        /// <param name="TypePatrimoineId">Id type de patrimoine.</param>
        /// <param name="LibelleComplet">Libellé.</param>
        /// <returns>Liste des natures patrimoines filtrée selon les paramètres saisis. 
        /// L'absence de paramètre affiche l'ensemble de la liste.</returns>
        [HttpGet]
        [ActionName("GetByCriteres")]
        [License(Licence.WS_OBTENIR)]
        public IQueryable<NaturePatrimoineDTO> GetByCriteres([FromUri]int? NaturePatrimoinePereId = null, [FromUri]int? TypePatrimoineId = null, [FromUri]string LibelleComplet = null)
        {
            // All three criteria are optional; the filtered entity query is then projected to
            // DTOs.
            return Project(Service.GetByCriteres(NaturePatrimoinePereId, TypePatrimoineId, LibelleComplet));
        }

        #endregion ACTIONNAME GETBYCRITERES
    }
}
