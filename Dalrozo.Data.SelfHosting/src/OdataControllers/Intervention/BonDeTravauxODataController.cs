using Dalrozo.Data.DTOs.Odata.Intervention;
using Dalrozo.Data.Models;
using Dalrozo.Data.Models.Interventions;
using Dalrozo.Data.Services.Interventions;
using Dalrozo.Data.Services.ParcAuto;
using System.Diagnostics.CodeAnalysis;
using System.Data.OleDb;
using System.Linq.Expressions;
using Microsoft.AspNet.OData;

namespace Dalrozo.Data.SelfHosting.OdataControllers.Intervention
{
    /// <summary>
    /// Controller pour les bons de travaux
    /// </summary>
    [Dalrozo.Data.Models.Commun.License(Models.Commun.TypeLicence.OpenData)]
    public class BonDeTravauxODataController : DalrozoODataController<IBonsDeTravauxService, BonDeTravaux, BonDeTravauxOdataDTO>
    {
        /// <summary>
        /// Controller pour les bons de travaux
        /// </summary>
        /// <param name="context">contexte de connexion a la bdd</param>
        /// <param name="bonsDeTravauxService">Service CRUD des bon de tavaux</param>
        public BonDeTravauxODataController(IContext context, IBonsDeTravauxService bonsDeTravauxService) : base(context, bonsDeTravauxService)
        {
        }
    }
}
