/*
 * Serves bons de travaux to mobile clients as BonDeTravauxMobile DTOs through the generic
 * DalrozoDTOController, and limits reads and counts to the service's non-terminated set. Its Put
 * does one of three things: it updates the stored entity, it falls back to Post when the bon is
 * unknown but its intervention exists, or it echoes the DTO back unchanged.
 */
using Dalrozo.Data.DTOs.Interventions;
using Dalrozo.Data.Services.Commun;
using Dalrozo.Data.Services.Interventions;
using Dalrozo.Data.SelfHosting.Filters;
using AutoMapper;
using System;
using System.Data.Entity;
using System.Linq;
using System.Linq.Expressions;
using System.Net.Http;
using System.Web.Http;
using Dalrozo.Data.DTOs.Commun;
using Dalrozo.Data.Models.Interventions;

namespace Dalrozo.Data.SelfHosting.Controllers.Intervention
{
    [IgnoreNullValuesFilter]
    public class BonsDeTravauxMobileController : DalrozoDTOController<IBonsDeTravauxService, BonDeTravaux, BonDeTravauxMobile>
    {
        /// <summary>
        /// Used only by Put, to check that the DTO's intervention exists before a missing bon is
        /// created.
        /// </summary>
        private IInterventionService m_InterventionService;

        public BonsDeTravauxMobileController(IContext context, IBonsDeTravauxService bonsDeTravauxService, IInterventionService interventionService) : base(context, bonsDeTravauxService)
        {
            m_InterventionService = interventionService;
        }

        protected override bool CanPost { get { return true; } }
        protected override bool CanPut { get { return true; } }

        protected override IQueryable<BonDeTravaux> Queries(DateTime? upsizeTs)
        {
            return Service.GetBonsDeTravauxNonTermines(upsizeTs, true);
        }

        public override int GetCount(DateTime? upsizeTs = null)
        {
            return Service.GetBonsDeTravauxNonTerminesCount(upsizeTs);
        }

        [HttpPut, ActionName("Default"), License("Modifier", false)]
        public override HttpResponseMessage Put(BonDeTravauxMobile dto)
        {
            var entity = Service.GetById(dto.Id);
            if (entity != null)
            {
                // The stored TimeStamp is kept across the mapping, so the DTO's value never
                // overwrites it. The update then runs OnUpdated, Save with Modified state and
                // OnAfterUpdated in that order, and the response carries the remapped entity.
                var dtOld = entity.TimeStamp;
                Mapper.Map(dto, entity);
                entity.TimeStamp = dtOld;

                var context = this.Context;
                var updated = context.Update(entity);
                Service.OnUpdated(updated);
                Save(context, updated, EntityState.Modified);
                Service.OnAfterUpdated(updated);
                return CreatePutResponse(Mapper.Map<BonDeTravauxMobile>(updated));
            }
            else if (m_InterventionService.Queries().AsNoTracking().FirstOrDefault(i => i.Id == dto.InterventionId) != null)
            {
                // This branch handles an unknown bon whose intervention exists: Id is reset to -1
                // before the DTO is handed to Post.
                dto.Id = -1;
                return Post(dto);
            }

            // When neither the bon nor its intervention exists, nothing is stored and the DTO is
            // echoed back.
            return CreatePutResponse(dto);
        }
    }
}
