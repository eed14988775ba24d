/*
 * Serves ObjetIntervention entities through the generic entity controller with no overrides.
 * Creation, update and deletion rights are whatever DalrozoEntityController defines by default.
 */
using Dalrozo.Data.Models.Interventions;
using Dalrozo.Data.SelfHosting.Filters;
using Dalrozo.Data.Services.Interventions;

namespace Dalrozo.Data.SelfHosting.Controllers.Intervention
{
    [IgnoreNullValuesFilter]
    public class ObjetsDesInterventionsController : DalrozoEntityController<IObjetsDesInterventionsService, ObjetIntervention>
    {
        #region Constructors and destructor

        public ObjetsDesInterventionsController(IContext context,
                                                    IObjetsDesInterventionsService objetsDesInterventionsService)
            : base(context, objetsDesInterventionsService)
        {
        }

        #endregion
    }
}
