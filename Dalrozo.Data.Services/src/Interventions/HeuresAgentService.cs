/*
 * Prepares agent hour entries before the shared hour logic records them on the parent bon. On add
 * and on update it clears the agent when AgentId is 0, copies the agent's qualification, turns an
 * hour count of exactly 0.00000001 into 0, and sets the hourly rate from the application's
 * ModeGestionTauxHoraire setting, but only when UpdateTauxHoraire is set. It then hands over to
 * HeuresService, which pushes amounts and hours to the parent through AddHeure, routed here to
 * AddHeureAgent. The no-tracking lookup supplies the stored row that the update path subtracts
 * from.
 */
using System.Linq;
using Dalrozo.Data.Models.Commun;
using Dalrozo.Data.Models.Configuration;
using Dalrozo.Data.Models.Interventions;
using Dalrozo.Data.Services.Configuration;
using Dalrozo.Data.Services.ParcAuto;

namespace Dalrozo.Data.Services.Interventions
{
    public class HeuresAgentService : HeuresService<HeureAgent>, IHeuresAgentService
    {
        public HeuresAgentService(
            IDbContext dbContext,
            IConfigurationApplicationService configApplicationService,
            IBonsDeTravauxService bonsDeTravauxService,
            IOrdresDeReparationService ordresDeReparationService,
            ITachesService tachesService,
            IUtilisateursService utilisateursService
            )
            : base(
                dbContext,
                configApplicationService,
                bonsDeTravauxService,
                ordresDeReparationService,
                tachesService,
                utilisateursService
                )
        {
        }

        /// <summary>
        /// This is false unless a caller sets it, and while it is false the rates on added or
        /// updated entries stay as given. Once set to true, it stays on for every later add or
        /// update on this instance until it is reset.
        /// </summary>
        public bool UpdateTauxHoraire { get; set; }

        /// <summary>
        /// This runs before base.OnAdded, so the agent, qualification, hour count and rate are
        /// settled before base reads NbHeures and MontantTotal and adds them to the parent bon.
        /// </summary>
        public override void OnAdded( HeureAgent entity )
        {
            // An AgentId of 0 is treated as no agent, so the navigation, id and qualification are
            // all cleared. For example, an entry with AgentId 0 ends with Agent null, and in Agent
            // or Qualif mode its rate is 0.
            if (entity.AgentId == 0)
            {
                entity.Agent = null;
                entity.AgentId = null;
                entity.QualificationId = null;
            }

            // The qualification always follows the agent's own and overwrites any value already
            // set on the entry.
            if (entity.Agent != null)
            {
                entity.QualificationId = entity.Agent.QualificationId;
            }

            // Only this exact value is reset to 0; any other small count, such as 0.00000002, is
            // kept as it is.
            if (entity.NbHeures == 0.00000001m)
            {
                entity.NbHeures = 0;
            }

            if (UpdateTauxHoraire)
            {
                // The mode comes from application configuration. A value that matches none of the
                // three cases leaves TauxHoraire untouched.
                var modeGestionTauxHoraire = ConfigApplicationService.GetValue<ModeGestionTauxHoraire>(ParametreConfigApplication.ModeGestionTauxHoraire);
                switch (modeGestionTauxHoraire)
                {
                    // The rate is taken from the agent record, and without an agent it is 0.
                    case ModeGestionTauxHoraire.Agent:
                        {
                            if (entity.Agent != null)
                            {
                                entity.TauxHoraire = entity.Agent.TauxHoraire;
                            }
                            else
                            {
                                entity.TauxHoraire = 0;
                            }
                        }
                        break;
                    // The rate is read through Agent.Qualification, so that navigation has to be
                    // available whenever an agent is present. Without an agent the rate is 0.
                    case ModeGestionTauxHoraire.Qualif:
                        if (entity.Agent != null)
                        {
                            entity.TauxHoraire = entity.Agent.Qualification.TauxHoraire;
                        }
                        else
                        {
                            entity.TauxHoraire = 0;
                        }
                        break;
                    // The executing service is looked up from the parent, trying the ordre de
                    // réparation first, then the bon de travaux, then the tâche. Each is used only
                    // when its id and navigation are both present, and for the last two also a
                    // ServiceExecutantId. This order differs from GetBonParent in HeuresService,
                    // which tries the bon de travaux first.
                    case ModeGestionTauxHoraire.Service:
                        if (entity.OrdreDeReparationId != null && entity.OrdreDeReparation != null)
                        {
                            // When a service is found, it becomes the entry's service and supplies
                            // the rate. When the lookup returns nothing, the rate comes from the
                            // service already attached to the entry, which then has to be loaded.
                            var service = Set<Models.Ressources.Service>().FirstOrDefault(x => x.Id == entity.OrdreDeReparation.ServiceExecutantId);
                            if (service != null)
                            {
                                entity.ServiceId = service.Id;
                                entity.Service = service;
                                entity.TauxHoraire = service.TauxHoraire;
                            }
                            else
                            {
                                entity.TauxHoraire = entity.Service.TauxHoraire;
                            }
                        }
                        else if (entity.BonDeTravauxId != null && entity.BonDeTravaux != null && entity.BonDeTravaux.ServiceExecutantId != null)
                        {
                            var service = Set<Models.Ressources.Service>().FirstOrDefault(x => x.Id == entity.BonDeTravaux.ServiceExecutantId);
                            if (service != null)
                            {
                                entity.ServiceId = service.Id;
                                entity.Service = service;
                                entity.TauxHoraire = service.TauxHoraire;
                            }
                            else
                            {
                                entity.TauxHoraire = entity.Service.TauxHoraire;
                            }
                        }
                        else if (entity.TacheId != null && entity.Tache != null && entity.Tache.ServiceExecutantId != null)
                        {
                            var service = Set<Models.Ressources.Service>().FirstOrDefault(x => x.Id == entity.Tache.ServiceExecutantId);
                            if (service != null)
                            {
                                entity.ServiceId = service.Id;
                                entity.Service = service;
                                entity.TauxHoraire = service.TauxHoraire;
                            }
                            else
                            {
                                entity.TauxHoraire = entity.Service.TauxHoraire;
                            }
                        }
                        else
                        {
                            // When there is no usable parent, the rate comes from the service
                            // already attached to the entry.
                            entity.TauxHoraire = entity.Service.TauxHoraire;
                        }
                        break;
                    default:
                        break;
                }
            }

            // Base then adds the full MontantTotal and NbHeures to the parent bon, and it may
            // force Facturable to true first.
            base.OnAdded(entity);
        }

        /// <summary>
        /// This repeats the OnAdded preparation so that an edited entry is normalised the same way
        /// before base.OnUpdated compares it with the stored row and pushes the difference.
        /// </summary>
        public override void OnUpdated( HeureAgent entity )
        {
            if (entity.AgentId == 0)
            {
                entity.Agent = null;
                entity.AgentId = null;
                entity.QualificationId = null;
            }

            if (entity.Agent != null)
            {
                entity.QualificationId = entity.Agent.QualificationId;
            }

            if (entity.NbHeures == 0.00000001m)
            {
                entity.NbHeures = 0;
            }

            if (UpdateTauxHoraire)
            {
                // The rate is recomputed from current data, so with UpdateTauxHoraire set, an edit
                // can change the rate of an existing entry.
                var modeGestionTauxHoraire = ConfigApplicationService.GetValue<ModeGestionTauxHoraire>(ParametreConfigApplication.ModeGestionTauxHoraire);
                switch (modeGestionTauxHoraire)
                {
                    case ModeGestionTauxHoraire.Agent:
                        {
                            if (entity.Agent != null)
                            {
                                entity.TauxHoraire = entity.Agent.TauxHoraire;
                            }
                            else
                            {
                                entity.TauxHoraire = 0;
                            }
                        }
                        break;
                    case ModeGestionTauxHoraire.Qualif:
                        if (entity.Agent != null)
                        {
                            entity.TauxHoraire = entity.Agent.Qualification.TauxHoraire;
                        }
                        else
                        {
                            entity.TauxHoraire = 0;
                        }
                        break;
                    case ModeGestionTauxHoraire.Service:
                        if (entity.OrdreDeReparationId != null && entity.OrdreDeReparation != null)
                        {
                            var service = Set<Models.Ressources.Service>().FirstOrDefault(x => x.Id == entity.OrdreDeReparation.ServiceExecutantId);
                            if (service != null)
                            {
                                entity.ServiceId = service.Id;
                                entity.Service = service;
                                entity.TauxHoraire = service.TauxHoraire;
                            }
                            else
                            {
                                entity.TauxHoraire = entity.Service.TauxHoraire;
                            }
                        }
                        else if (entity.BonDeTravauxId != null && entity.BonDeTravaux != null && entity.BonDeTravaux.ServiceExecutantId != null)
                        {
                            var service = Set<Models.Ressources.Service>().FirstOrDefault(x => x.Id == entity.BonDeTravaux.ServiceExecutantId);
                            if (service != null)
                            {
                                entity.ServiceId = service.Id;
                                entity.Service = service;
                                entity.TauxHoraire = service.TauxHoraire;
                            }
                            else
                            {
                                entity.TauxHoraire = entity.Service.TauxHoraire;
                            }
                        }
                        else if (entity.TacheId != null && entity.Tache != null && entity.Tache.ServiceExecutantId != null)
                        {
                            var service = Set<Models.Ressources.Service>().FirstOrDefault(x => x.Id == entity.Tache.ServiceExecutantId);
                            if (service != null)
                            {
                                entity.ServiceId = service.Id;
                                entity.Service = service;
                                entity.TauxHoraire = service.TauxHoraire;
                            }
                            else
                            {
                                entity.TauxHoraire = entity.Service.TauxHoraire;
                            }
                        }
                        else
                        {
                            entity.TauxHoraire = entity.Service.TauxHoraire;
                        }
                        break;
                    default:
                        break;
                }
            }
            // For example, a stored row with 3 hours that is edited to 5 hours sends +2 hours to
            // the parent bon.
            base.OnUpdated(entity);
        }

        /// <summary>
        /// This sends the shared add, update and delete deltas, together with the entry's
        /// Facturable flag, to the bon service's agent-hour entry point.
        /// </summary>
        protected override void AddHeure(IBonHeuresService bonService, BonHeureEntity bon, decimal montant, bool facturable, decimal nbHeures)
        {
            bonService.AddHeureAgent(bon, montant, facturable, nbHeures);
        }

        /// <summary>
        /// The saved row is read without change tracking, so the values that base.OnUpdated
        /// compares with the edited entity are the ones stored before this update.
        /// </summary>
        public override HeureAgent GetByIdAsNoTracking( int id )
        {
            return Set<HeureAgent>().AsNoTracking().FirstOrDefault(e => e.Id == id);
        }
    }
}
