/*
 * Starts the scheduling of alerts on a GET and reports the outcome as JSON, with the License check
 * set to bypass.
 */
using Dalrozo.Data.DTOs;
using Dalrozo.Data.Models;
using Dalrozo.Data.Services.Scheduler;
using System;
using System.Web.Http;

namespace Dalrozo.Data.SelfHosting.Controllers.Scheduler
{
    [License(Bypass = true)]
    public class SchedulerAlertesController : DalrozoApiController
    {
        public SchedulerAlertesController(IContext context, IScheduledAlertesRegistry scheduledAlertesRegistry) : base(context)
        {
            ScheduledAlertesRegistry = scheduledAlertesRegistry;
        }

        IScheduledAlertesRegistry ScheduledAlertesRegistry { get; set; }

        [HttpGet]
        [ActionName(DtoController.DefaultAction)]
        public IHttpActionResult Planifier()
        {
            var isPlanif = ScheduledAlertesRegistry.Initialiser();
            // Success is true when the registry's message begins with "OK", and the message itself
            // is returned unchanged in Retour.
            return Json(new { Success = isPlanif.StartsWith("OK"), Retour = isPlanif });
        }

    }
}
