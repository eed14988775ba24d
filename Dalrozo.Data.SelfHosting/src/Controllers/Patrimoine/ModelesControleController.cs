/*
 * Web API controller for ModeleControle entities whose two extra actions both start from the
 * service's set of control models for article inventories. CB projects that set into
 * ModeleControleCB objects, optionally narrowed by upsizeTs. CBIds overrides the base GetIds so
 * that it lists only the Ids of that same set.
 */
using Dalrozo.Data.DTOs;
using Dalrozo.Data.DTOs.Patrimoine;
using Dalrozo.Data.Models.Patrimoine;
using Dalrozo.Data.Services.Interventions;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.Http;

namespace Dalrozo.Data.SelfHosting.Controllers.Patrimoine
{
    public class ModelesControleController : DalrozoEntityController<IModelesControleService, ModeleControle>
    {
        public ModelesControleController(IContext context, IModelesControleService modelesControleService) : base(context, modelesControleService)
        {
        }

        [HttpGet]
        [ActionName("CB")]
        public IQueryable<ModeleControleCB> GetModelesControleCB(DateTime? upsizeTs = null)
        {
            // The projection is composed onto the IQueryable, so only Id, Libelle and TimeStamp
            // reach the response.
            return Service.GetModelesControleForArticlesInventories(upsizeTs).Select(
                                                                                        mc => new ModeleControleCB
                                                                                        {
                                                                                            Id = mc.Id,
                                                                                            Libelle = mc.Libelle,
                                                                                            TimeStamp = mc.TimeStamp
                                                                                        });
        }

        [HttpGet]
        [ActionName("CBIds")]
        public override IEnumerable<int> GetIds()
        {
            // Called without upsizeTs, so the method's default value is used rather than a
            // caller-supplied timestamp. The Ids are sorted ascending before projection.
            return Service.GetModelesControleForArticlesInventories().OrderBy(i => i.Id).Select(i => i.Id);
        }
    }
}
