using Dalrozo.Data.DTOs.Odata.Patrimoine;
using Dalrozo.Data.Models.Patrimoine;
using Dalrozo.Data.Services.Patrimoine;
using System.Diagnostics.CodeAnalysis;
using System.Linq.Expressions;
using Microsoft.AspNet.OData;

namespace Dalrozo.Data.SelfHosting.OdataControllers.Intervention
{
    /// <summary>
    /// Controlleur des Interventions pour gérer le protocole http
    /// </summary>
    [Dalrozo.Data.Models.Commun.License(Models.Commun.TypeLicence.OpenData)]
    public class InterventionPatrimoineODataController : DalrozoODataController<IInterventionPatrimoineService, InterventionPatrimoine, InterventionPatrimoineOdataDTO>
    {
        /// <summary>
        /// Contructeur du controlleur des Interventions
        /// </summary>
        /// <param name="context">le contexte de connexion a la bdd</param>
        /// <param name="service">Service des Intervetions</param>
        public InterventionPatrimoineODataController(IContext context, IInterventionPatrimoineService service) 
            : base(context, service)
        {
        }
    }
}
