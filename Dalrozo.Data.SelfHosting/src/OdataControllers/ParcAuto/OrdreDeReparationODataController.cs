namespace Dalrozo.Data.SelfHosting.OdataControllers.ParcAuto
{
    using Dalrozo.Data.DTOs.Odata.ParcAuto;
    using Dalrozo.Data.Models.ParcAuto;
    using Dalrozo.Data.Services.Interventions;
    using Dalrozo.Data.Services.ParcAuto;
    using System.Net.Http;
    using System.Web.Http;
    using Microsoft.AspNet.OData;
    using Microsoft.AspNet.OData.Query;

    /// <summary>
    /// Controlleur des ordres de réparation pour gérer le protocole http
    /// </summary>
    [Dalrozo.Data.Models.Commun.License(Models.Commun.TypeLicence.OpenData)]
    public class OrdreDeReparationODataController : DalrozoODataController<IOrdresDeReparationService, OrdreDeReparation, OrdreDeReparationOdataDTO>
    {
        /// <summary>
        /// Contructeur du controlleur des ordres de réparation
        /// </summary>
        /// <param name="context">Le contexte de connexion à la bdd</param>
        /// <param name="ordreDeReparation">Le service d'acces aux données des ordre de réparation</param>
        public OrdreDeReparationODataController(IContext context, IOrdresDeReparationService ordreDeReparation) : base(context, ordreDeReparation)
        {
        }
    }
}
