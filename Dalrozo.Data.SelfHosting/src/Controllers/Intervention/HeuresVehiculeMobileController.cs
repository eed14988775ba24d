/*
 * Exposes vehicle hours to mobile clients as HeureVehiculeMobile DTOs, with create, update and
 * delete enabled. Post applies the same parent check as the divers fournitures controller: bon de
 * travaux, then ordre de réparation, then tâche. When the referenced parent is missing, it echoes
 * the DTO without storing it.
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
    public class HeuresVehiculeMobileController : DalrozoDTOController<IHeuresVehiculeService, HeureVehicule, HeureVehiculeMobile>
    {
        /// <summary>
        /// Parent lookups, used only by Post to check that the referenced bon, ordre or tâche
        /// exists.
        /// </summary>
        private IBonsDeTravauxService m_bonsDeTravauxService;
        private IOrdresDeReparationService m_ordresDeReparationService;
        private ITachesService m_tachesService;

        public HeuresVehiculeMobileController(
            IContext context,
            IHeuresVehiculeService heuresVehiculeService,
            IBonsDeTravauxService bonsDeTravauxService,
            IOrdresDeReparationService ordresDeReparationService,
            ITachesService tachesService)
            : base(context, heuresVehiculeService)
        {
            m_bonsDeTravauxService = bonsDeTravauxService;
            m_ordresDeReparationService = ordresDeReparationService;
            m_tachesService = tachesService;
        }

        protected override bool CanPost { get { return true; } }
        protected override bool CanPut { get { return true; } }
        protected override bool CanDelete { get { return true; } }

        [HttpPost, ActionName("Default"), License("Créer", false)]
        public override HttpResponseMessage Post(HeureVehiculeMobile dto)
        {
            // Only the first parent id with a value is looked up. With OrdreDeReparationId 3 and
            // TacheId 8 but no BonDeTravauxId, only ordre 3 is checked. A DTO with none of the
            // three set goes straight to insertion.
            if (dto.BonDeTravauxId.HasValue)
            {
                if (m_bonsDeTravauxService.Queries().AsNoTracking().FirstOrDefault(x => x.Id == dto.BonDeTravauxId) == null)
                {
                    return CreatePutResponse(dto);
                }
            }
            else if (dto.OrdreDeReparationId.HasValue)
            {
                if (m_ordresDeReparationService.Queries().AsNoTracking().FirstOrDefault(x => x.Id == dto.OrdreDeReparationId) == null)
                {
                    return CreatePutResponse(dto);
                }
            }
            else if (dto.TacheId.HasValue)
            {
                if (m_tachesService.Queries().AsNoTracking().FirstOrDefault(x => x.Id == dto.TacheId) == null)
                {
                    return CreatePutResponse(dto);
                }
            }

            // Creation runs Insert, OnAdded, Save and OnAfterAdded in that order. The response is
            // built from the entity returned by Insert, remapped to the mobile DTO.
            var entity = Mapper.Map<HeureVehicule>(dto);
            var context = this.Context;
            entity = context.Insert(entity);
            Service.OnAdded(entity);
            Save(context, entity, EntityState.Added);
            Service.OnAfterAdded(entity);
            return CreatePostResponse(Mapper.Map<HeureVehiculeMobile>(entity));
        }

        [HttpDelete, ActionName("Default"), License("Supprimer", false)]
        public override void Delete(int id)
        {
            var entity = Service.GetById(id);
            if (entity != null)
            {
                var context = this.Context;
                // OnDeleted runs on the loaded entity before context.Delete is called, and
                // SaveChanges then commits. An id with no entity is ignored and nothing is saved.
                Service.OnDeleted(entity);
                context.Delete(entity);
                context.SaveChanges();
            }
        }
    }


}
