/*
 * Entity controller for HeureSupplementaire through IHeuresSupplementairesService; it adds
 * nothing, so CanPost, CanPut and CanDelete keep the base's false.
 */
using System.Web.Http;
using Dalrozo.Data.Models;
using Dalrozo.Data.Models.References;
using Dalrozo.Data.Services.References;

namespace Dalrozo.Data.SelfHosting.Controllers.References
{
	public class HeuresSupplementairesController : DalrozoEntityController<IHeuresSupplementairesService, HeureSupplementaire>
	{
		public HeuresSupplementairesController(IContext context, IHeuresSupplementairesService heuresSupplementairesService) : base (context, heuresSupplementairesService)
		{ }
	}
}
