using Dalrozo.Data.Models.Licences;
using Dalrozo.Data.Services.Configuration;
using Dalrozo.Data.SelfHosting.Filters;
using System.Linq;
using System.Net.Http;
using System.Web.Http;
using Dalrozo.Data.Models.Configuration;

namespace Dalrozo.Data.SelfHosting.Controllers.Interfaces.WS.References
{
    /// <summary>
    /// Controleur Web API des SIGParametrage1.
    /// </summary>
    [License(Licence.REFERENCES_NOM)]
    [IgnoreNullValuesFilter]
    public class WsSIGParametrage1Controller : DalrozoEntityController<ISIGParametrage1Service, SIGParametrage1>
    {
        #region CONSTRUCTEURS

        /// <summary>
        /// Constructeur.
        /// </summary>
        /// <param name="context">Contexte DALROZO.</param>
        /// <param name="service">Service Web des SIGParametrage1.</param>
        public WsSIGParametrage1Controller(IContext context, ISIGParametrage1Service service)
            : base(context, service) { }

        #endregion CONSTRUCTEURS

        #region ACTIONNAME DEFAULT

        /// <summary>
        /// Obtention de la liste complète des SIGParametrage1.
        /// </summary>
        [HttpGet]
        [ActionName("Default")]
        [License(Licence.WS_OBTENIR)]
        public override IQueryable<SIGParametrage1> Get()
        {
            // This reference list is exposed only in full; it has no lookup by id or by criteria.
            return Service.Queries();
        }

        #endregion ACTIONNAME DEFAULT
    }
}
