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
    /// Contrôleur des Marchés
    /// </summary>
    public class MarcheODataController : DalrozoODataController<IMarcheService, Marche, MarcheOdataDTO>
    {
        /// <summary>
        /// Contrôleur des marchés
        /// </summary>
        /// <param name="context">Le context des marchés</param>
        /// <param name="service">Le service des marchés</param>
        public MarcheODataController(IContext context, IMarcheService service) : base(context, service)
        {

        }
    }
}
