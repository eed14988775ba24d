/*
 * Exposes PatrimoineElementDeclaratif entities through the base entity controller and turns on
 * POST, PUT and DELETE by returning true from CanPost, CanPut and CanDelete.
 * IgnoreNullValuesFilter applies to the whole controller.
 */
using Dalrozo.Data.Models.Patrimoine;
using Dalrozo.Data.SelfHosting.Filters;
using Dalrozo.Data.Services.Patrimoine;

namespace Dalrozo.Data.SelfHosting.Controllers.Patrimoine
{
    [IgnoreNullValuesFilter]
    public class PatrimoineElementDeclaratifController : DalrozoEntityController<IPatrimoineElementDeclaratifService, PatrimoineElementDeclaratif>
    {
        public PatrimoineElementDeclaratifController(IContext context, IPatrimoineElementDeclaratifService service) : base(context, service)
        {
        }

        protected override bool CanPost => true;
        protected override bool CanPut => true;
        protected override bool CanDelete => true;
    }
}
