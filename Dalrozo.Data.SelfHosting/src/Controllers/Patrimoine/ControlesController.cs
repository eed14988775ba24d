/*
 * Web API controller for Controle entities that adds lookup actions on top of the base entity
 * controller. CB projects controls into ControleCB objects, CBIds and CBAllIds return only
 * identifiers, and Id fetches a single Controle. Every action hands its work to the
 * IControlesService that the base class exposes as Service.
 */
using Dalrozo.Data.DTOs.Patrimoine;
using Dalrozo.Data.Models.Patrimoine;
using Dalrozo.Data.SelfHosting.Filters;
using Dalrozo.Data.Services.Interventions;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.Http;

namespace Dalrozo.Data.SelfHosting.Controllers.Patrimoine
{
    public class ControlesController : DalrozoEntityController<IControlesService, Controle>
    {
        public ControlesController(IContext context, IControlesService controlesService) : base(context, controlesService)
        {
        }

        [HttpGet]
        [ActionName("CB")]
        public IQueryable<ControleCB> GetControlesCB([FromUri] IEnumerable<int> Id, DateTime? upsizeTs = null)
        {
            // The Select is composed onto the service's IQueryable, so only these five fields are
            // copied into each ControleCB. NbOccurrenceMaxi is mapped to the DTO's
            // NbOccurenceMaxi. The Id list is bound from the query string through FromUri.
            return Service.GetControlesByIds(Id, upsizeTs)
                          .Select(
                                  c => new ControleCB
                                  {
                                      Id = c.Id,
                                      ModeleControleId = c.ModeleControleId,
                                      PatrimoineId = c.PatrimoineId,
                                      NbControlesEffectues = c.NbControlesEffectues,
                                      NbOccurenceMaxi = c.NbOccurrenceMaxi
                                  });
        }

        [HttpGet]
        [ActionName("CBIds")]
        public IEnumerable<int> GetIds([FromUri] IEnumerable<int> patrimoineIds)
        {
            // The patrimoine filter and the ordering are applied after the service call, so the
            // Ids come back in ascending order. An empty patrimoineIds list matches no control and
            // yields no Ids.
            return Service.GetControlesByIds(null)
                          .Where(i => patrimoineIds.Contains(i.PatrimoineId))
                          .OrderBy(i => i.Id)
                          .Select(i => i.Id);
        }

        [HttpGet]
        [ActionName("CBAllIds")]
        public IEnumerable<int> GetAllIds(DateTime? upsizeTs = null)
        {
            // Unlike CBIds, this action has no patrimoine filter and passes upsizeTs straight to
            // the service.
            return Service.GetControlesIds(upsizeTs);
        }

        /// <summary>
        /// The License filter attribute applies to this action with "Obtenir" and false. The result
        /// is whatever the service's GetByIdAsNoTracking returns for the id.
        /// </summary>
        [HttpGet]
        [ActionName("Id")]
        [License("Obtenir", false)]
        public Controle GetByIdAsNoTracking(int id)
        {
            return Service.GetByIdAsNoTracking(id);
        }
    }
}
