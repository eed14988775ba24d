/*
 * Exposes divers fournitures to mobile clients as DiversFournitureMobile DTOs, with create, update
 * and delete enabled. Post checks that the parent the DTO points to exists, using the bon de
 * travaux, ordre de réparation or tâche service. When that parent is missing, it answers with the
 * unchanged DTO instead of inserting. Delete keeps the entity's foreign keys on the object handed
 * to the service's OnDeleted hook.
 */
using Dalrozo.Data.Models.Interventions;
using Dalrozo.Data.DTOs.Interventions;
using Dalrozo.Data.Services.Interventions;
using Dalrozo.Data.SelfHosting.Filters;
using AutoMapper;
using System.Data.Entity;
using System.Linq;
using System.Net.Http;
using System.Web.Http;
using Dalrozo.Data.DTOs.Commun;
using Dalrozo.Data.Services.Commun;
using Dalrozo.Data.Services.ParcAuto;

namespace Dalrozo.Data.SelfHosting.Controllers.Intervention
{
    [IgnoreNullValuesFilter]
    public class DiversFournituresMobileController : DalrozoDTOController<IDiversFournituresService, DiversFourniture, DiversFournitureMobile>
    {
        /// <summary>
        /// Parent lookups, used only by Post to check that the referenced bon, ordre or tâche
        /// exists.
        /// </summary>
        private IBonsDeTravauxService m_bonsDeTravauxService;
        private IOrdresDeReparationService m_ordresDeReparationService;
        private ITachesService m_tachesService;

        public DiversFournituresMobileController(
            IContext context,
            IDiversFournituresService diversFournituresService,
            IBonsDeTravauxService bonsDeTravauxService,
            IOrdresDeReparationService ordresDeReparationService,
            ITachesService tachesService)
            : base(context, diversFournituresService)
        {
            m_bonsDeTravauxService = bonsDeTravauxService;
            m_ordresDeReparationService = ordresDeReparationService;
            m_tachesService = tachesService;
        }

        protected override bool CanPost { get { return true; } }
        protected override bool CanPut { get { return true; } }
        protected override bool CanDelete { get { return true; } }

        [HttpPost, ActionName("Default"), License("Créer", false)]
        public override HttpResponseMessage Post(DiversFournitureMobile dto)
        {
            // Only the first id that has a value is checked, in the order bon, ordre, tâche. A DTO
            // with BonDeTravauxId 12 and TacheId 40 is checked against bon 12 only. A DTO with
            // none of the three set skips the checks and is inserted.
            if (dto.BonDeTravauxId.HasValue)
            {
                if (m_bonsDeTravauxService.Queries().AsNoTracking().FirstOrDefault(x => x.Id == dto.BonDeTravauxId) == null)
                {
                    // When the parent is missing, the DTO is returned through CreatePutResponse
                    // and no row is written.
                    return CreatePutResponse(dto);
                }
            }
            else if(dto.OrdreDeReparationId.HasValue)
            {
                if (m_ordresDeReparationService.Queries().AsNoTracking().FirstOrDefault(x => x.Id == dto.OrdreDeReparationId) == null)
                {
                    return CreatePutResponse(dto);
                }
            }
            else if(dto.TacheId.HasValue)
            {
                if (m_tachesService.Queries().AsNoTracking().FirstOrDefault(x => x.Id == dto.TacheId) == null)
                {
                    return CreatePutResponse(dto);
                }
            }

            // Insert, OnAdded and Save run in this order, followed by an explicit SaveChanges on
            // the same context before the entity is remapped for the response.
            var entity = Mapper.Map<DiversFourniture>(dto);
            var context = this.Context;
            entity = context.Insert(entity);
            Service.OnAdded(entity);
            Save(context, entity, EntityState.Added);
            context.SaveChanges();

            return CreatePostResponse(Mapper.Map<DiversFournitureMobile>(entity));
        }

        [HttpDelete, ActionName("Default"), License("Supprimer", false)]
        public override void Delete(int id)
        {
            var entity = Service.GetById(id);
            if (entity != null)
            {
                var context = this.Context;
                // The four foreign keys are read before context.Delete. Each one that had a value
                // is written back onto the entity Delete returns, so OnDeleted receives the links
                // the row had, whatever Delete does to them.
                int? bondDeTravauxId = entity.BonDeTravauxId;
                int? ordreDeReparationId = entity.OrdreDeReparationId;
                int? tacheId = entity.TacheId;
                int? articleId = entity.ArticleId;
                entity = context.Delete(entity);
                if (bondDeTravauxId.HasValue)
                    entity.BonDeTravauxId = bondDeTravauxId;

                if (ordreDeReparationId.HasValue)
                    entity.OrdreDeReparationId = ordreDeReparationId;

                if (tacheId.HasValue)
                    entity.TacheId = tacheId;

                if (articleId.HasValue)
                    entity.ArticleId = articleId;

                Service.OnDeleted(entity);

                context.SaveChanges();
            }
        }
    }
}
