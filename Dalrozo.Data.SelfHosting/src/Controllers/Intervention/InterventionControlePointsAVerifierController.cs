/*
 * Exposes InterventionControlePointAVerifier entities directly, without a DTO, through the generic
 * entity controller, and enables both creation and update.
 */
using Dalrozo.Data.Models.Patrimoine;
using Dalrozo.Data.SelfHosting.Filters;
using Dalrozo.Data.Services.Interventions;

namespace Dalrozo.Data.SelfHosting.Controllers.Intervention
{
    [IgnoreNullValuesFilter]
    public class InterventionControlePointsAVerifierController : DalrozoEntityController<IInterventionControlePointAVerifierService, InterventionControlePointAVerifier>
    {
        #region Constructors and destructor

        public InterventionControlePointsAVerifierController(IContext context,
                                                             IInterventionControlePointAVerifierService service)
            : base(context, service)
        {
        }

        #endregion

        #region  Overrides of DalrozoEntityController

        /// <summary>
        /// Creation and update are opened here; deletion keeps whatever DalrozoEntityController
        /// defines.
        /// </summary>
        protected override bool CanPost => true;
        protected override bool CanPut => true;

        #endregion
    }
}
