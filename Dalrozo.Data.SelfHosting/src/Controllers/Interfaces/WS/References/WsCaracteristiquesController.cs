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
    /// Controleur Web API des caractéristiques.
    /// </summary>
    [License(Licence.REFERENCES_NOM)]
    [IgnoreNullValuesFilter]
    public class WsCaracteristiquesController : DalrozoEntityController<ICaracteristiquesService, Caracteristique>
    {
        #region CONSTRUCTEURS

        /// <summary>
        /// Constructeur.
        /// </summary>
        /// <param name="context">Contexte DALROZO.</param>
        /// <param name="service">Service Web des caractéristiques.</param>
        public WsCaracteristiquesController(IContext context, ICaracteristiquesService service)
            : base(context, service) { }

        #endregion CONSTRUCTEURS

        #region ACTIONNAME DEFAULT

        /// <summary>
        /// Obtention de la liste complète des caractéristiques.
        /// </summary>
        [HttpGet]
        [ActionName("Default")]
        [License(Licence.WS_OBTENIR)]
        public override IQueryable<Caracteristique> Get()
        {
            // The full list is returned as a deferred query, so filters from the request are
            // applied before any rows are read.
            return Service.Queries();
        }

        #endregion ACTIONNAME DEFAULT

        #region ACTIONNAME GETBYID

        /// <summary>
        /// Obtention d'une caractéristique par son Id.
        /// </summary> 
        /// <param name="id">Id.</param>
        /// <returns>Caractéristique.</returns>
        /// <exception cref="HttpResponseException">Les erreurs suivantes peuvent être retournées : 
        /// - Conflit détecté avec le code http OK (200).
        /// - Id incorrect avec le code http BadRequest (400).
        /// - Id non satisfaisable avec le code http RequestedRangeNotSatisfiable(416).
        /// - Introuvable avec le code http NotFound(404).</exception>
        [HttpGet]
        [ActionName("GetById")]
        [License(Licence.WS_OBTENIR)]
        public Caracteristique GetById([FromUri] int id)
        {
            // Any error for an invalid or unknown id is raised by the service, not here.
            return Service.GetById(id);
        }

        #endregion ACTIONNAME GETBYID

        #region ACTIONNAME GETBYCRITERES

        /// <summary>
        /// Obtention des caractéristiques filtrées par des critères.
        /// </summary>
        /// <param name="CaracteristiquePereId">Id caractéristique parent.</param>
        /// <param name="ModeleCaracteristiqueId">Id modèle de caractéristique.</param>
        /// <param name="CategorieId">Id catégorie caractéristique.</param>
        /// <param name="Libelle">Libellé.</param>
        /// <returns>Liste de caractéristiques filtrée selon les paramètres saisis. 
        /// L'absence de paramètre affiche l'ensemble de la liste.</returns>
        [HttpGet]
        [ActionName("GetByCriteres")]
        [License(Licence.WS_OBTENIR)]
        public IQueryable<Caracteristique> GetByCriteres([FromUri]int? CaracteristiquePereId = null,
                                                        [FromUri]int? ModeleCaracteristiqueId = null,
                                                        [FromUri]int? CategorieId = null,
                                                        [FromUri]string Libelle = null)
        {
            // The four criteria are all optional and passed through in order; with none given, the
            // service returns the whole list.
            return Service.GetByCriteres(CaracteristiquePereId, ModeleCaracteristiqueId, CategorieId, Libelle);
        }

        #endregion ACTIONNAME GETBYCRITERES
    }
}
