/*
 * Exposes EtatPatrimoine entities through the base entity controller and adds an HOM action that
 * returns the list from the service's GetEtatPatrimoineHOM. The action is virtual, so derived
 * controllers can replace it.
 */
using Dalrozo.Data.Models.Patrimoine;
using Dalrozo.Data.SelfHosting.Filters;
using Dalrozo.Data.Services.Patrimoine;

using System.Collections.Generic;
using System.Web.Http;

namespace Dalrozo.Data.SelfHosting.Controllers.Patrimoine
{
    public class EtatsPatrimoinesController : DalrozoEntityController<IEtatsPatrimoinesService, EtatPatrimoine>
    {
        public EtatsPatrimoinesController(IContext context, IEtatsPatrimoinesService etatsPatrimoinesService) : base(context, etatsPatrimoinesService)
        {
        }

        [HttpGet]
        [ActionName("HOM")]
        public virtual IEnumerable<EtatPatrimoine> GetEtatsPatrimoinesHOM()
        {
            return Service.GetEtatPatrimoineHOM();
        }
    }
}
