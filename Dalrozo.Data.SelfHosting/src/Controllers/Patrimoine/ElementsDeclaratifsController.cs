/*
 * Publishes GroupeElements entities through the generic entity controller, adding no actions
 * beyond those the base class supplies for its service.
 */
using Dalrozo.Data.Models.Patrimoine;
using Dalrozo.Data.SelfHosting.Filters;
using Dalrozo.Data.Services.Patrimoine;

namespace Dalrozo.Data.SelfHosting.Controllers.Patrimoine
{
	[IgnoreNullValuesFilter]
	public class ElementsDeclaratifsController : DalrozoEntityController<IElementsDeclaratifsService, GroupeElements>
	{
		public ElementsDeclaratifsController(IContext context, IElementsDeclaratifsService service)
			: base(context, service)
		{
		}

	}
}
