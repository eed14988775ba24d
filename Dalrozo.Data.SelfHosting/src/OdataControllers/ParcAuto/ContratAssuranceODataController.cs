namespace Dalrozo.Data.SelfHosting.OdataControllers.ParcAuto
{
    using Dalrozo.Data.DTOs.Odata.ParcAuto;
    using Dalrozo.Data.Models.ParcAuto;
    using Dalrozo.Data.Services.ParcAuto;
    using System.Diagnostics.CodeAnalysis;
    using System.Linq.Expressions;

    /// <summary>
    /// Controlleur des contrats d'assurance pour gérer le protocole http
    /// </summary>
    [Dalrozo.Data.Models.Commun.License(Models.Commun.TypeLicence.OpenData)]
    public class ContratAssuranceODataController : DalrozoODataController<IContratAssuranceOdataService, ContratAssurance, ContratAssuranceOdataDTO>
    {
        /// <summary>
        /// Contructeur du controlleur des contrats d'assurance
        /// </summary>
        /// <param name="context">contexte de connexion à la bdd</param>
        /// <param name="contratAssurance">Service d'acces au données des Contrats d'assurances</param>
        public ContratAssuranceODataController(IContext context, IContratAssuranceOdataService contratAssurance) : base(context, contratAssurance)
        {
        }
    }
}
