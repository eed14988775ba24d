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
    /// Controleur Web API des catégories de caractéristique.
    /// </summary>
    [License(Licence.REFERENCES_NOM)]
    [IgnoreNullValuesFilter]
    public class WsCategoriesCaracteristiqueController : DalrozoEntityController<ICategoriesCaracteristiqueService, CategorieCaracteristique>
    {
        #region CONSTRUCTEURS

        /// <summary>
        /// Constructeur.
        /// </summary>
        /// <param name="context">Contexte DALROZO.</param>
        /// <param name="service">Service Web des catégories de caractéristique.</param>
        public WsCategoriesCaracteristiqueController(IContext context, ICategoriesCaracteristiqueService service)
            : base(context, service) { }

        #endregion CONSTRUCTEURS

        #region ACTIONNAME DEFAULT

        /// <summary>
        /// Obtention de la liste complète des catégories.
        /// </summary>
        [HttpGet]
        [ActionName("Default")]
        [License(Licence.WS_OBTENIR)]
        public override IQueryable<CategorieCaracteristique> Get()
        {
            // Returned unexecuted, so the base controller's query options still apply.
            return Service.Queries();
        }

        #endregion ACTIONNAME DEFAULT

        #region ACTIONNAME GETBYID

        /// <summary>
        /// Obtention d'une catégorie de caractéristique par son Id.
        /// </summary>
        /// <param name="id">Id.</param>
        /// <returns>Catégorie de caractéristiques.</returns>
        /// <exception cref="HttpResponseException">Les erreurs suivantes peuvent être retournées : 
        /// - Conflit détecté avec le code http OK (200).
        /// - Id incorrect avec le code http BadRequest (400).
        /// - Id non satisfaisable avec le code http RequestedRangeNotSatisfiable(416).
        /// - Introuvable avec le code http NotFound(404).</exception>
        [HttpGet]
        [ActionName("GetById")]
        [License(Licence.WS_OBTENIR)]
        public CategorieCaracteristique GetById([FromUri] int id)
        {
            // The id is passed through unchecked; the service raises the errors listed above.
            return Service.GetById(id);
        }

        #endregion ACTIONNAME GETBYID

        #region ACTIONNAME GETBYCRITERES

        /// <summary>
        /// Obtention des catégories de caractéristiques filtrées par des critères.
        /// </summary>
        /// <param name="TypePatrimoineId">Id type de patrimoine.</param>
        /// <param name="Libelle">Libellé.</param>
        /// <returns>Liste de catégories de caractéristiques filtrée selon les paramètres saisis. 
        /// L'absence de paramètre affiche l'ensemble de la liste.</returns>
        [HttpGet]
        [ActionName("GetByCriteres")]
        [License(Licence.WS_OBTENIR)]
        public IQueryable<CategorieCaracteristique> GetByCriteres([FromUri]int? TypePatrimoineId = null, [FromUri]string Libelle = null)
        {
            // Both criteria are optional; with neither given, the whole list comes back.
            return Service.GetByCriteres(TypePatrimoineId, Libelle);
        }

        #endregion ACTIONNAME GETBYCRITERES
    }
}
