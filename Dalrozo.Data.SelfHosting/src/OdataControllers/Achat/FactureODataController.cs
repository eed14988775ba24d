using Dalrozo.Data.DTOs.Odata.Achats;
using Dalrozo.Data.Models.Achats;
using Dalrozo.Data.Services.Achats;
using System.Diagnostics.CodeAnalysis;
using System.Linq.Expressions;
using System.Web.Http;
using Microsoft.AspNet.OData;

namespace Dalrozo.Data.SelfHosting.OdataControllers.Achat
{
    /// <summary>
    /// Contrôleur des factures
    /// </summary>
    [Dalrozo.Data.Models.Commun.License(Models.Commun.TypeLicence.OpenData)]
    public class FactureODataController : DalrozoODataController<IFactureService, Facture, FactureOdataDTO>
    {
        /// <summary>
        /// Contrôleur des factures
        /// </summary>
        /// <param name="context">Le context de connexion a la bdd</param>
        /// <param name="service">Les factures</param>
        public FactureODataController(IContext context, IFactureService service) : base(context, service)
        {

        }
    }
}
