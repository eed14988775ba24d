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
    /// Controleur Web API des classifications.
    /// </summary>
    [License(Licence.REFERENCES_NOM)]
    [IgnoreNullValuesFilter]
    public class WsClassificationsController : DalrozoDTOController<IClassificationService, Classification, ClassificationDTO>
    {
        #region CONSTRUCTEURS

        /// <summary>
        /// Constructeur.
        /// </summary>
        /// <param name="context">Contexte DALROZO.</param>
        /// <param name="service">Service Web des classifications.</param>
        public WsClassificationsController(IContext context, IClassificationService service)
            : base(context, service) { }

        #endregion CONSTRUCTEURS

        #region ACTIONNAME DEFAULT

        /// <summary>
        /// Obtention de la liste complète des classifications.
        /// </summary>
        [HttpGet]
        [ActionName("Default")]
        [License(Licence.WS_OBTENIR)]
        public override IQueryable<ClassificationDTO> Get()
        {
            // Project maps entities to DTOs inside the query, so the DTO shape is built by the
            // database query and filters on DTO fields still apply.
            return Project(Service.Queries());
        }

        #endregion ACTIONNAME DEFAULT

        #region ACTIONNAME GETBYID

        /// <summary>
        /// Obtention d'une classification par son Id.
        /// </summary>
        /// <param name="id">Id.</param>
        /// <returns>Classification</returns>
        /// <exception cref="HttpResponseException">Les erreurs suivantes peuvent être retournées : 
        /// - Conflit détecté avec le code http OK (200).
        /// - Id incorrect avec le code http BadRequest (400).
        /// - Id non satisfaisable avec le code http RequestedRangeNotSatisfiable(416).
        /// - Introuvable avec le code http NotFound(404).</exception>
        [HttpGet]
        [ActionName("GetById")]
        [License(Licence.WS_OBTENIR)]
        public ClassificationDTO GetById([FromUri]int id)
        {
            // A single entity is loaded first and then mapped in memory, unlike the list actions
            // that project inside the query.
            return Mapper.Map<ClassificationDTO>(Service.GetById(id));
        }

        #endregion ACTIONNAME GETBYID

        #region ACTIONNAME GETBYCRITERES

        /// <summary>
        /// Obtention des classifications filtrées par des critères.
        /// </summary>
        /// <param name="ClassificationPereId">Id classification parent.</param>
        /// <param name="CodePremiereClassification">Code Fonctionnel de la première classification.</param>
        /// <param name="CodeTypePatrimoine">Code Fonctionnel du type de patrimoine.</param>
        /// <param name="CodeTypeClassification">Code Fonctionnel du type de classification.</param>
        /// <param name="Numero">Numero.</param>
        /// <param name="LibelleComplet">Libellé Complet.</param>
        /// <returns>Liste des classifications filtrée selon les paramètres saisis. 
        /// L'absence de paramètre affiche l'ensemble de la liste.</returns>
        [HttpGet]
        [ActionName("GetByCriteres")]
        [License(Licence.WS_OBTENIR)]
        public IQueryable<ClassificationDTO> GetByCriteres([FromUri]int? ClassificationPereId = null,
                                                           [FromUri]int? CodePremiereClassification = null,
                                                           [FromUri]int? CodeTypePatrimoine = null,
                                                           [FromUri]int? CodeTypeClassification = null,
                                                           [FromUri]string Numero = null,
                                                           [FromUri]string LibelleComplet = null)
        {
            // The criteria are filtered on the entity first and projected to DTOs afterwards; the
            // three code parameters are numeric codes, not ids.
            return Project(Service.GetByCriteres(ClassificationPereId,
                                                 CodePremiereClassification,
                                                 CodeTypePatrimoine,
                                                 CodeTypeClassification,
                                                 Numero,
                                                 LibelleComplet));
        }

        #endregion ACTIONNAME GETBYCRITERES
    }
}
