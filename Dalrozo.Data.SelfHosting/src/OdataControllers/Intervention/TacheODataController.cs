using System.Diagnostics.CodeAnalysis;
using Microsoft.AspNet.OData;

namespace Dalrozo.Data.SelfHosting.OdataControllers.Intervention
{
    using Dalrozo.Data.Models.Interventions;
    using Dalrozo.Data.Services.Interventions;

    /// <summary>
    /// Contrôleur des Tâches
    /// </summary>
    [Dalrozo.Data.Models.Commun.License(Models.Commun.TypeLicence.OpenData)]
    public class TacheODataController : DalrozoODataController<ITachesService, Tache, TacheOdataDTO>
    {
        /// <summary>
        /// Contrôleur des Tâches
        /// </summary>
        /// <param name="context">Le contexte à la base de données</param>
        /// <param name="tachesService">Service des Tâches</param>
        public TacheODataController(IContext context, ITachesService tachesService) : base(context, tachesService)
        {

        }

    }
}
