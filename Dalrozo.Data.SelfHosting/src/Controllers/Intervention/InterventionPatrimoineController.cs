/*
 * Exposes InterventionPatrimoine entities through the generic entity controller, allowing creation
 * while refusing updates.
 */
using Dalrozo.Data.Models.Patrimoine;
using Dalrozo.Data.SelfHosting.Filters;
using Dalrozo.Data.Services.Patrimoine;

namespace Dalrozo.Data.SelfHosting.Controllers.Intervention
{
    [IgnoreNullValuesFilter]
    public class InterventionPatrimoineController : DalrozoEntityController<IInterventionPatrimoineService, InterventionPatrimoine>
    {
        #region Constructors and destructor

        public InterventionPatrimoineController(IContext context,
                                                IInterventionPatrimoineService service)
            : base(context, service)
        {
        }

        #endregion

        #region  Overrides of DalrozoEntityController

        protected override bool CanPost => true;
        /// <summary>
        /// PUT is explicitly refused, so once an InterventionPatrimoine is posted, this controller
        /// cannot modify it.
        /// </summary>
        protected override bool CanPut => false;

        #endregion
    }
}
