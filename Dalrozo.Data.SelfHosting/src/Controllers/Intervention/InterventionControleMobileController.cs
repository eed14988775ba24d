/*
 * Accepts a mobile InterventionControle DTO on POST and either inserts it or refuses it when
 * ControlesService reports that the control's maximum occurrence count is reached. Before that
 * check, it resolves two display labels: the ModeleControle libellé of the control and the
 * associated asset label from the service. Each outcome writes a MobileLog entry through
 * AddMobileLog: a success, a database failure, or a refusal. The entry is written only when the
 * service also implements ISupportUtilisateursService. The control and its model come from the
 * mapped navigation properties when present and are loaded without tracking only when absent.
 */
using Dalrozo.Data.DTOs.Interventions;
using Dalrozo.Data.Models.Commun;
using Dalrozo.Data.Models.Configuration;
using Dalrozo.Data.Models.Patrimoine;
using Dalrozo.Data.SelfHosting.Filters;
using Dalrozo.Data.Services.Configuration;
using Dalrozo.Data.Services.Interventions;
using AutoMapper;
using System;
using System.Net.Http;

namespace Dalrozo.Data.SelfHosting.Controllers.Intervention
{
    [IgnoreNullValuesFilter]
    public class InterventionControleMobileController : DalrozoDTOController<IInterventionControleService, InterventionControle, InterventionControleMobile>
    {
        #region Constructors and destructor

        /// <summary>
        /// The two extra services are used only to build log labels and to check the occurrence
        /// limit; persistence goes through the base service and Context.
        /// </summary>
        public InterventionControleMobileController(IContext context,
                                                    IInterventionControleService service,
                                                    IControlesService controlesService,
                                                    IModelesControleService modelesControleService)
            : base(context, service)
        {
            ControlesService = controlesService;
            ModelesControleService = modelesControleService;
        }

        #endregion

        #region Properties

        private IControlesService ControlesService { get; set; }
        private IModelesControleService ModelesControleService { get; set; }

        #endregion

        #region  Overrides of DalrozoDTOController

        protected override bool CanPost => true;
        protected override bool CanPut => true;

        public override HttpResponseMessage Post(InterventionControleMobile dto)
        {
            var interventionControle = Mapper.Map<InterventionControle>(dto);
            var context = Context;
            var controle = interventionControle.Controle;
            var libelleControle = string.Empty;
            // Computed once before branching, so the success, error and refusal logs all describe
            // the same asset.
            var libellePatrimoineAssocie = Service.GetLibellePatrimoineAssocie(interventionControle);
            if (controle == null)
            {
                // A DTO that only carries ControleId maps to a null Controle navigation, so the
                // control is read by id without tracking; if none is found, libelleControle stays
                // empty and the logs show a blank label.
                controle = ControlesService.GetByIdAsNoTracking(interventionControle.ControleId);
            }
            if (controle != null)
            {
                var modeleControle = controle.ModeleControle;
                if (modeleControle == null)
                {
                    // The same fallback applies one level down: a missing ModeleControle
                    // navigation is loaded by ModeleControleId, and a miss leaves the label empty.
                    modeleControle = ModelesControleService.GetByIdAsNoTracking(controle.ModeleControleId);
                }
                if (modeleControle != null)
                {
                    libelleControle = modeleControle.Libelle;
                }
            }
            // The limit is checked against ControleId before anything is added to the context.
            // When it is reached, nothing is inserted, no exception is raised, and only the
            // refusal log below is written.
            if (!ControlesService.IsNbMaxOccurrenceAtteint(interventionControle.ControleId))
            {
                //Sauvegarde en base de données
                interventionControle = context.Insert(interventionControle, true);
                //Méthode appelée juste avant la sauvegarde en base de données.
                Service.OnAdded(interventionControle);
                // SaveChanges and the post-add hook run inside the try, so a database failure
                // is recorded as an Error log entry before being rethrown to the client.
                try
                {
                    //Sauvegarde des modifications en base.
                    context.SaveChanges();

                    Service.OnAfterAdded(interventionControle);

                    // EntityId is the key the entity holds after SaveChanges. Code comes from
                    // Service.GetNumeroBonAssocie, and Valeur combines both labels resolved above.
                    var log = new MobileLog
                    {
                        EntityId = interventionControle.Id.ToString(),
                        Etat = EntityState.Added,
                        Statut = MobileLogStatus.Success,
                        DateSaisie = DateTime.Now,
                        EntityType = MobileLogEntityType.InterventionControle,
                        Code = Service.GetNumeroBonAssocie(interventionControle),
                        Libelle = "Ajout d'un contrôle : OK",
                        Valeur = $"Contrôle {libelleControle} sur le patrimoine {libellePatrimoineAssocie}"
                    };

                    // Logging depends on the service exposing UtilisateursService; a service
                    // without that interface records no log entry for any outcome.
                    if (Service is ISupportUtilisateursService svc)
                    {
                        AddMobileLog(Context, log, svc.UtilisateursService);
                    }
                }
                catch (Exception ex)
                {
                    // The exception message goes into Libelle. EntityId is whatever Id the entity
                    // held when the failure happened, which depends on whether SaveChanges or
                    // OnAfterAdded threw.
                    var erreur = new MobileLog
                    {
                        EntityId = interventionControle.Id.ToString(),
                        Etat = EntityState.Added,
                        Statut = MobileLogStatus.Error,
                        DateSaisie = DateTime.Now,
                        EntityType = MobileLogEntityType.InterventionControle,
                        Code = Service.GetNumeroBonAssocie(interventionControle),
                        Libelle = $"Ajout d'un contrôle : Erreur - {ex.Message}",
                        Valeur = $"Contrôle {libelleControle} sur le patrimoine {libellePatrimoineAssocie}"
                    };

                    if (Service is ISupportUtilisateursService svc)
                    {
                        AddMobileLog(Context, erreur, svc.UtilisateursService);
                    }

                    // A bare throw keeps the original stack trace after the error log has been
                    // attempted.
                    throw;
                }
            }
            else
            {
                // EntityId is null because the entity was never inserted; the refusal is reported
                // only through this log.
                var logException = new MobileLog
                {
                    EntityId = null,
                    Etat = EntityState.Added,
                    Statut = MobileLogStatus.Error,
                    DateSaisie = DateTime.Now,
                    EntityType = MobileLogEntityType.InterventionControle,
                    Code = Service.GetNumeroBonAssocie(interventionControle),
                    Libelle = $"Impossible d'ajouter un contrôle : Le nombre d'occurrence maximum est déjà atteint",
                    Valeur = $"Controle {libelleControle} sur le patrimoine {libellePatrimoineAssocie}"
                };

                if (Service is ISupportUtilisateursService svc)
                {
                    AddMobileLog(Context, logException, svc.UtilisateursService);
                }
            }

            // The response is built from interventionControle in every branch, including when the
            // insert was refused.
            return CreatePostResponse<InterventionControleMobile>(Mapper.Map<InterventionControleMobile>(interventionControle));
        }

        #endregion
    }
}
