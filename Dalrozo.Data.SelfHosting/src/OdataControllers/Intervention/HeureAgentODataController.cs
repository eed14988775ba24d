namespace Dalrozo.Data.SelfHosting.OdataControllers.Intervention
{
    using Dalrozo.Data.DTOs.Odata.Intervention;
    using Dalrozo.Data.Models.Interventions;
    using Dalrozo.Data.Services.Interventions;
    using Dalrozo.Data.Services.ParcAuto;
    using System.Diagnostics.CodeAnalysis;
    using System.Linq.Expressions;
    using Microsoft.AspNet.OData;

    /// <summary>
    /// Contrôlleur des heures agents pour gérer le protocole http
    /// </summary>
    [Dalrozo.Data.Models.Commun.License(Models.Commun.TypeLicence.OpenData)]
    public class HeureAgentODataController : DalrozoODataController<IHeuresAgentService, HeureAgent, HeureAgentOdataDTO>
    {
        /// <summary>
        /// Contrôlleur des heures agents pour gérer le protocole http
        /// </summary>
        /// <param name="context">Contexte de la base de données</param>
        /// <param name="heuresAgentService">Service des Heures Agent</param>
        public HeureAgentODataController(IContext context, IHeuresAgentService heuresAgentService) : base(context, heuresAgentService)
        {
        }
    }
}
