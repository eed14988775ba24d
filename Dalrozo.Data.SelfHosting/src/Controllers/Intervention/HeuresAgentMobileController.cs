using Dalrozo.Data.DTOs.Interventions;
using Dalrozo.Data.Models.Configuration;
using Dalrozo.Data.Models.Interventions;
using Dalrozo.Data.Models.ParcAuto;
using Dalrozo.Data.SelfHosting.Filters;
using Dalrozo.Data.Services.Configuration;
using Dalrozo.Data.Services.Interventions;
using Dalrozo.Data.Services.ParcAuto;
using AutoMapper;
using System.Data.Entity;
using System.Linq;
using System.Net.Http;
using System.Web;
using System.Web.Http;

namespace Dalrozo.Data.SelfHosting.Controllers.Intervention
{
    /// <summary>
    /// Mobile endpoint for agent work hours. An hour may target a work order, a repair order or a
    /// task, and its parent is checked to exist before insertion.
    /// </summary>
    [IgnoreNullValuesFilter]
    public class HeuresAgentMobileController : DalrozoDTOController<IHeuresAgentService, HeureAgent, HeureAgentMobile>
    {
        #region Attributs

        /// <summary>
        /// Used only to check that the referenced parent exists. These services are never written
        /// to.
        /// </summary>
        private IBonsDeTravauxService m_bonsDeTravauxService;
        private IOrdresDeReparationService m_ordresDeReparationService;
        private ITachesService m_tachesService;

        #endregion

        #region Constructors and destructor

        public HeuresAgentMobileController(IContext context,
                                           IHeuresAgentService heuresAgentService,
                                           IBonsDeTravauxService bonsDeTravauxService,
                                           IOrdresDeReparationService ordresDeReparationService,
                                           ITachesService tachesService)
            : base(context, heuresAgentService)
        {
            // Set on the shared service instance, so every save made through this controller
            // recomputes the hourly rate.
            heuresAgentService.UpdateTauxHoraire = true;
            m_bonsDeTravauxService = bonsDeTravauxService;
            m_ordresDeReparationService = ordresDeReparationService;
            m_tachesService = tachesService;
        }

        #endregion

        /// <summary>
        ///     Permet d'obtenir si l'utilisateur peut ajouter une entité du type de l'API via ce controller.
        /// </summary>
        protected override bool CanPost
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        ///     Permet d'obtenir si l'utilisateur peut modifier une entité du type de l'API via ce controller.
        /// </summary>
        protected override bool CanPut => true;

        /// <summary>
        ///     Permet d'obtenir si l'utilisateur peut supprimer une entité du type de l'API via ce controller.
        /// </summary>
        protected override bool CanDelete => true;

        #region  Overrides of DalrozoDTOController<T,TDTO>

        /// <summary>
        ///     Méthode Post appelée lors d'une requête http POST
        /// </summary>
        /// <param name="dto">DTO à ajouter</param>
        /// <returns>Confirmation de l'ajout</returns>
        [HttpPost]
        [ActionName("Default")]
        [License("Créer", false)]
        public override HttpResponseMessage Post(HeureAgentMobile dto)
        {
            // Only the first non-null parent reference is checked, in the order work order, repair
            // order, task. A DTO with several references is validated against the first one only.
            if (dto.BonDeTravauxId != null)
            {
                // The lookup is untracked so it does not attach the parent to the context saved
                // below.
                var bonDeTravaux = m_bonsDeTravauxService.Queries().AsNoTracking().FirstOrDefault(x => x.Id == dto.BonDeTravauxId);
                if (bonDeTravaux == null)
                {
                    //CreatePutResponse me semble sécurisant. Dans ce cas, on pourrait ignorer la ligne et ne pas insérer une heure agent dans la table HeureAgent
                    return CreatePutResponse(dto);
                }
            }
            else if (dto.OrdreDeReparationId != null)
            {
                var ordreDeReparation = m_ordresDeReparationService.Queries().AsNoTracking().FirstOrDefault(x => x.Id == dto.OrdreDeReparationId);
                if (ordreDeReparation == null)
                {
                    //CreatePutResponse me semble sécurisant. Dans ce cas, on pourrait ignorer la ligne et ne pas insérer une heure agent dans la table HeureAgent
                    return CreatePutResponse(dto);
                }
            }
            else if (dto.TacheId != null)
            {
                var tache = m_tachesService.Queries().AsNoTracking().FirstOrDefault(x => x.Id == dto.TacheId);
                if (tache == null)
                {
                    //CreatePutResponse me semble sécurisant. Dans ce cas, on pourrait ignorer la ligne et ne pas insérer une heure agent dans la table HeureAgent
                    return CreatePutResponse(dto);
                }
            }

            // Reached when the referenced parent exists, or when the DTO carries no parent
            // reference at all.
            var heureAgent = Mapper.Map<HeureAgent>(dto);
            var context = Context;

            // The steps run in a fixed order: insert, pre-save hook, save, post-save hook.
            // OnAfterAdded sees the persisted entity.
            heureAgent = context.Insert(heureAgent, true);

            //Méthode appelée juste avant la sauvegarde en base de données.
            Service.OnAdded(heureAgent);
            //Sauvegarde des modifications en base.

            Save(context, heureAgent, EntityState.Added);
            //Méthode appelée juste après la sauvegarde en base de données.
            Service.OnAfterAdded(heureAgent);


            return CreatePostResponse(Mapper.Map<HeureAgentMobile>(heureAgent));
        }

        /// <summary>
        /// The pre-delete hook runs before the entity is removed. An unknown id is ignored silently
        /// and no error is returned.
        /// </summary>
        [HttpDelete]
        [ActionName("Default")]
        [License("Supprimer", false)]
        public override void Delete(int id)
        {
            var entity = Service.GetById(id);
            if (entity != null)
            {
                var context = Context;
                Service.OnDeleted(entity);
                context.Delete(entity);
                context.SaveChanges();
            }
        }
        #endregion

    }
}
