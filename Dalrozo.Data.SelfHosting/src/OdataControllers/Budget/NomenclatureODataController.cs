using Dalrozo.Data.DTOs.Odata.Achats;
using Dalrozo.Data.Models.Achats;
using Dalrozo.Data.Models.Budget;
using Dalrozo.Data.Services.Achats;
using Dalrozo.Data.Services.Budget;
using System.Diagnostics.CodeAnalysis;
using System.Linq.Expressions;
using System.Web.Http;
using Microsoft.AspNet.OData;

namespace Dalrozo.Data.SelfHosting.OdataControllers.Budget
{
    /// <summary>
    /// Contrôleur des nomenclatures
    /// </summary>
    public class NomenclatureODataController : DalrozoODataController<INomenclatureService, Nomenclature, NomenclatureOdataDTO>
    {
        /// <summary>
        /// Contrôleur des nomenclatures
        /// </summary>
        /// <param name="context">Contexte de la base de donnée</param>
        /// <param name="service">Service INomenclatureService</param>
        public NomenclatureODataController(IContext context, INomenclatureService service) : base(context, service)
        {

        }
    }
}
