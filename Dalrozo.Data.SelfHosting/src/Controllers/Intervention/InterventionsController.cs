/*
 * Exposes Intervention entities through the generic entity controller with no overrides, so
 * permissions and queries are all inherited from DalrozoEntityController.
 */
using Dalrozo.Data.Services.Interventions;

namespace Dalrozo.Data.SelfHosting.Controllers.Intervention
{
    public class InterventionsController: DalrozoEntityController<IInterventionService, Models.Interventions.Intervention>
    {
        #region Constructors and destructor

        public InterventionsController(IContext context,
                                                    IInterventionService interventionsService)
            : base(context, interventionsService)
        {
        }

        #endregion
    }
}
