using Dalrozo.Data.DTOs.Odata.Intervention;
using Dalrozo.Data.Models;
using Dalrozo.Data.Models.Interventions;
using Dalrozo.Data.Services.Interventions;
using Dalrozo.Data.Services.ParcAuto;
using System.Data.OleDb;
using System.Diagnostics.CodeAnalysis;
using System.Linq.Expressions;
using Microsoft.AspNet.OData;

namespace Dalrozo.Data.SelfHosting.OdataControllers.Intervention
{
    /// <summary>
    /// Controlleur des Interventions pour gérer le protocole http
    /// </summary>
    [Dalrozo.Data.Models.Commun.License(Models.Commun.TypeLicence.OpenData)]
    public class InterventionODataController : DalrozoODataController<IInterventionService, Models.Interventions.Intervention, InterventionOdataDTO>
    {
        /// <summary>
        /// Contructeur du controlleur des Interventions
        /// </summary>
        /// <param name="context">le contexte de connexion a la bdd</param>
        /// <param name="interventionsService">Service des Intervetions</param>
        public InterventionODataController(IContext context, IInterventionService interventionsService) 
            : base(context, interventionsService)
        {
        }

        /// <summary>
        /// Interventions open creation, update and deletion. Each flag overrides the base
        /// controller, and removing one falls back to the base value.
        /// </summary>
        protected override bool CanPost
        {
            get { return true; }
        }

        protected override bool CanPut
        {
            get
            {
                return true;
            }
        }

        protected override bool CanDelete
        {
            get
            {
                return true;
            }
        }
    }
}
