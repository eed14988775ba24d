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
    /// Contrôlleur des heures véhicules pour gérer le protocole http
    /// </summary>
    [Dalrozo.Data.Models.Commun.License(Models.Commun.TypeLicence.OpenData)]
    public class HeureVehiculeODataController : DalrozoODataController<IHeuresVehiculeService, HeureVehicule, HeureVehiculeOdataDTO>
    {
        /// <summary>
        /// Contrôlleur des heures véhicules pour gérer le protocolle http
        /// </summary>
        /// <param name="context"> la connexion à la base de donnée</param>
        /// <param name="heuresVehiculeService">Service des heures véhicules</param>
        public HeureVehiculeODataController(IContext context, IHeuresVehiculeService heuresVehiculeService) : base(context, heuresVehiculeService)
        {
        }
    }
}
