namespace Dalrozo.Data.SelfHosting.OdataControllers.ParcAuto
{
    using Dalrozo.Data.DTOs.Odata.ParcAuto;
    using Dalrozo.Data.Models.ParcAuto;
    using Dalrozo.Data.Services.ParcAuto;
    using System.Diagnostics.CodeAnalysis;
    using System.Linq.Expressions;
    using System.Web.Http;
    using System.Web.Http.Description;
    using Dalrozo.Data.Models;

    /// <summary>
    /// Contrôlleur véhicule pour gérer le protocole http
    /// </summary>
    [Dalrozo.Data.Models.Commun.License(Models.Commun.TypeLicence.OpenData)]
    public class VehiculeODataController : DalrozoODataController<IVehiculesService, Vehicule, VehiculeOdataDTO>
    {
        /// <summary>
        /// Contrôleur véhicule pour gérer le protocole http
        /// </summary>
        /// <param name="context">Pour fournir le contexte de connexion à la bdd</param>
        /// <param name="vehiculesService">Pour fournir l'accès aux données de la table véhicule</param>
        public VehiculeODataController(IContext context, IVehiculesService vehiculesService) : base(context, vehiculesService)
        {
        }
    }
}
