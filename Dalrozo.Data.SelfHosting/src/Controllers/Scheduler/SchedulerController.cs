/*
 * Exposes a GET on the Schedule route that returns JSON with Success false and an empty Retour,
 * whatever code_requete is.
 */
using System.Web.Http;

namespace Dalrozo.Data.SelfHosting.Controllers.Scheduler
{
	public class SchedulerController : DalrozoApiController
	{
		public SchedulerController(IContext context)
			: base(context)
		{

		}

		[HttpGet]
		[ActionName(DtoController.DefaultAction)]
		[License("OpenData", false)]
        [Route("Schedule")]
		public IHttpActionResult Schedule([FromUri]int code_requete)
		{
			return Json(new { Success = false, Retour = "" });
		}

	}
}
