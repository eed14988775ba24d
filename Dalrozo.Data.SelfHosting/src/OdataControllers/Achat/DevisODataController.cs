using Dalrozo.Data.DTOs.Odata.Achats;
using Dalrozo.Data.Models.Achats;
using Dalrozo.Data.Services.Achats;
using System.Diagnostics.CodeAnalysis;
using System.Linq.Expressions;
using System.Web.Http;
using Microsoft.AspNet.OData;

namespace Dalrozo.Data.SelfHosting.OdataControllers.Achat
{
    using System.Diagnostics.CodeAnalysis;
    using System.Linq.Expressions;
    using System.Web.Http;
    using Microsoft.AspNet.OData;
    using Dalrozo.Data.DTOs.Odata.Achats;
    using Dalrozo.Data.Models.Achats;
    using Dalrozo.Data.Services.Achats;
    using Dalrozo.Data.Services.Patrimoine;

    /// <summary>
    /// Contrôleur des devis
    /// </summary>
    [Dalrozo.Data.Models.Commun.License(Models.Commun.TypeLicence.OpenData)]
    public class DevisODataController : DalrozoODataController<IDevisService, Devis, DevisOdataDTO>
    {
        /// <summary>
        /// Contrôlleur des devis
        /// </summary>
        /// <param name="context">Le context de connexion a la bdd</param>
        /// <param name="service">Le service de devis</param>
        public DevisODataController(IContext context, IDevisService service) : base(context, service)
        {

        }
    }
}
