/*
 * Exposes EtatControle entities through the generic entity controller base, adding nothing beyond
 * passing the context and service to it.
 */
using Dalrozo.Data.Models.Patrimoine;
using Dalrozo.Data.Services.Patrimoine;
using System.Net.Http;
using System.Web.Http;

namespace Dalrozo.Data.SelfHosting.Controllers.Patrimoine
{
    public class EtatsControlesController : DalrozoEntityController<IEtatsControlesService, EtatControle>
    {
        public EtatsControlesController(IContext context, IEtatsControlesService etatsControlesService)
            : base(context, etatsControlesService)
        {
        }
    }
}
