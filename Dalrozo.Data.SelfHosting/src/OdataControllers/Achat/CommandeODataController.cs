using Dalrozo.Data.DTOs.Odata.Achats;
using Dalrozo.Data.Models.Achats;
using Dalrozo.Data.Services.Achats;
using System.Diagnostics.CodeAnalysis;
using System.Linq.Expressions;
using System.Web.Http;
using Microsoft.AspNet.OData;
using Microsoft.AspNet.OData.Query;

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
    using Microsoft.AspNet.OData.Query;

    /// <summary>
    /// Contrôleur des commandes
    /// </summary>
    [Dalrozo.Data.Models.Commun.License(Models.Commun.TypeLicence.OpenData)]
    public class CommandeODataController : DalrozoODataController<ICommandeService, Commande, CommandeOdataDTO>
    {
        /// <summary>
        /// Contrôleur des commandes
        /// </summary>
        /// <param name="dbContext">Le context des commandes</param>
        /// <param name="commandeService">Le service des commandes</param>
        public CommandeODataController(IContext dbContext, ICommandeService commandeService) : base(dbContext, commandeService)
        {

        }
    }
}
