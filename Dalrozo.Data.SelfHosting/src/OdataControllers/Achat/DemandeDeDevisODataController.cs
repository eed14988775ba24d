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

    /// <summary>
    /// Contrôleur des demandes de devis
    /// </summary>
    [Dalrozo.Data.Models.Commun.License(Models.Commun.TypeLicence.OpenData)]
    public class DemandeDeDevisODataController : DalrozoODataController<IDemandeDeDevisService, DemandeDeDevis, DemandeDeDevisOdataDTO>
    {
        /// <summary>
        /// Contrôleur des demandes de devis
        /// </summary>
        /// <param name="context">Le context de connexion a la bdd</param>
        /// <param name="service">Le service des devis</param>
        public DemandeDeDevisODataController(IContext context, IDemandeDeDevisService service) : base(context, service)
        {

        }
    }
}
