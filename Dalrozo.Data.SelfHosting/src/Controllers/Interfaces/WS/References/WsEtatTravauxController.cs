using Dalrozo.Data.Models.Commun;
using Dalrozo.Data.Models.Licences;
using Dalrozo.Data.Services.Interfaces.WS.References;
using Dalrozo.Data.SelfHosting.Filters;
using System.Linq;
using System.Net.Http;
using System.Web.Http;

namespace Dalrozo.Data.SelfHosting.Controllers.Interfaces.WS.References
{
    /// <summary>
    /// Controleur Web API des états travaux.
    /// </summary>
    [License(Licence.REFERENCES_NOM)]
    [IgnoreNullValuesFilter]
    public class WsEtatTravauxController : DalrozoClassController<IEtatTravauxWSService, EtatTravauxWS>
    {
        #region CONSTRUCTEURS

        /// <summary>
        /// Constructeur.
        /// </summary>
        /// <param name="context">Contexte DALROZO.</param>
        /// <param name="service">Service Web des états travaux.</param>
        public WsEtatTravauxController(IContext context, IEtatTravauxWSService service)
            : base(context, service) { }

        #endregion CONSTRUCTEURS

        #region ACTIONNAME DEFAULT

        /// <summary>
        /// Obtention de la liste complète des états travaux ws.
        /// </summary>
        [HttpGet]
        [ActionName("Default")]
        [License(Licence.WS_OBTENIR)]
        public IQueryable<EtatTravauxWS> Get()
        {
            // This controller derives from the class base rather than the entity base, so Get is
            // declared here and not overridden, and the service's Get supplies the list.
            return Service.Get();
        }

        #endregion ACTIONNAME DEFAULT

        #region ACTIONNAME GETBYLIBELLE

        /// <summary>
        /// Obtention d'états travaux ws par leur libellé.
        /// </summary>
        /// <param name="Libelle">Libellé.</param>
        [HttpGet]
        [ActionName("GetByLibelle")]
        [License(Licence.WS_OBTENIR)]
        public IQueryable<EtatTravauxWS> GetByLibelle([FromUri]string Libelle = null)
        {
            // A missing Libelle arrives as null and is passed through; the service decides what a
            // null label returns.
            return Service.GetByLibelle(Libelle);
        }

        #endregion ACTIONNAME GETBYLIBELLE
    }
}
