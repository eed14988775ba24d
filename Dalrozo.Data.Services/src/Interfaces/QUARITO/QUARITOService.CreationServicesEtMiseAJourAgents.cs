/*
 * Synchronises services and agents from the QUARITO lists into the DALROZO entity sets, using
 * in-memory lists (ServicesDALROZO, AgentsDALROZO, QualificationsDALROZO, CivilitesDALROZO) as
 * lookup caches and counters for the summary. CreateServiceDalrozo builds a new service with
 * default values, three roles and an optional parent assignment, then appends it to
 * ServicesDALROZO. UpdateOrCreateAgentsDalrozo resolves each agent's service by Numero in that
 * list, so services need to be there before the agent pass or their agents are logged as errors.
 * For each agent it resolves or creates a qualification and picks a civility, then hands over to
 * UpdateAgentDalrozo or CreateAgentDalrozo. DeleteMissingServices soft-deletes, through
 * ArchiverService, services that QUARITO no longer lists.
 */
using log4net;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Runtime.Serialization.Formatters.Binary;
using System.Runtime.Serialization.Json;
using System.Xml.Serialization;

using Dalrozo.Utils;
using Dalrozo.Data.Models.Interfaces.QUARITO;
using Dalrozo.Data.Models.Ressources;
using System.Data.Entity;
using System.Linq;
using System.Data.Entity.Migrations;
using System.Data;
using System.Data.SqlClient;
using Dalrozo.Data.Mappings;

namespace Dalrozo.Data.Services.Interfaces.QUARITO
{
    public partial class QUARITOService : Service, ITPMService
    {
        /// <summary>
        /// Returns null and creates nothing when LibelleService is null; an empty label still
        /// passes. The entity is added to the context set, and the caller receives the same tracked
        /// instance. nat must not be null, because nat.Id is read unconditionally.
        /// </summary>
        private Models.Ressources.Service CreateServiceDalrozo(ServiceQUARITO serviceQUARITO, Tiers serAff, Collectivite collAff, NatureService nat)
        {
            bool canContinue = true;

            Models.Ressources.Service serviceDALROZO = null;

            // check if the given fields are valid
            if (serviceQUARITO.LibelleService == null)
            {
                Log.Error(string.Format("CD_ORGA : {0} - Le libellé du service n'est pas renseigné.", serviceQUARITO.Id));
                canContinue = false;
            }

            if (canContinue)
            {
                // Create the new service
                serviceDALROZO = Set<Models.Ressources.Service>().Add(new Models.Ressources.Service());
                serviceDALROZO.ComputedProperties = true;
                // Numero holds the QUARITO Id. Agent lookups and DeleteMissingServices match on
                // this value later.
                serviceDALROZO.Numero = serviceQUARITO.Id;
                serviceDALROZO.Nom = serviceQUARITO.LibelleService;
                serviceDALROZO.Type = TypeTiers.Collectivité;
                serviceDALROZO.Actif = true;
                serviceDALROZO.Litige = false;
                serviceDALROZO.CoefBPM = 1;
                serviceDALROZO.InsizeTs = DateTime.Now;
                serviceDALROZO.UpsizeTs = DateTime.Now;

                // A new Service starts with the default CollectiviteId, so this assigns the
                // collectivité unless collAff is null or collAff.Id equals that default.
                if (collAff != null && collAff.Id != serviceDALROZO.CollectiviteId)
                {
                    serviceDALROZO.CollectiviteId = collAff.Id;
                    serviceDALROZO.Collectivite = collAff;
                }

                serviceDALROZO.ModeDeGestion = 0;
                serviceDALROZO.Quota = 0;
                serviceDALROZO.TypeDeQuota = 0;
                serviceDALROZO.DroitHabillement = 0;
                serviceDALROZO.DroitMateriel = 0;
                serviceDALROZO.DroitOutillage = 0;
                serviceDALROZO.TauxHoraire = 0;
                serviceDALROZO.NatureService = nat;
                // The nature's code is copied next to the navigation property, so both point to
                // the same NatureService.
                serviceDALROZO.CodeNatureService = nat.Id;


                // Add the new service roles
                TiersRole serRoleAss = Set<TiersRole>().Add(new TiersRole());
                // Each of the three roles (SERVICE_VOL_ASS, SERVICE_VOL_SAP, SERVICE_ATTACHE) is
                // non-principal and starts at the context's current time. TiersId copies whatever
                // Id the new service has at this point, and the Tiers reference links the role to
                // the same object.
                serRoleAss.RoleId = RoleId.SERVICE_VOL_ASS;
                serRoleAss.TiersId = serviceDALROZO.Id;
                serRoleAss.Tiers = serviceDALROZO;
                serRoleAss.RolePrincipal = false;
                serRoleAss.DateDeDebut = Context.GetCurrentDateTime();

                // Assigning a new list replaces any roles collection the service held, leaving
                // exactly these three roles.
                serviceDALROZO.TiersRoles = new List<TiersRole>();
                serviceDALROZO.TiersRoles.Add(serRoleAss);

                TiersRole serRoleSap = Set<TiersRole>().Add(new TiersRole());
                serRoleSap.RoleId = RoleId.SERVICE_VOL_SAP;
                serRoleSap.TiersId = serviceDALROZO.Id;
                serRoleSap.Tiers = serviceDALROZO;
                serRoleSap.RolePrincipal = false;
                serRoleSap.DateDeDebut = Context.GetCurrentDateTime();

                serviceDALROZO.TiersRoles.Add(serRoleSap);

                TiersRole serRoleInc = Set<TiersRole>().Add(new TiersRole());
                serRoleInc.RoleId = RoleId.SERVICE_ATTACHE;
                serRoleInc.TiersId = serviceDALROZO.Id;
                serRoleInc.Tiers = serviceDALROZO;
                serRoleInc.RolePrincipal = false;
                serRoleInc.DateDeDebut = Context.GetCurrentDateTime();

                serviceDALROZO.TiersRoles.Add(serRoleInc);


                // The service is added to ServicesDALROZO so agents processed later can find it
                // by Numero.
                ServicesDALROZO.Add(serviceDALROZO);


                // Set the parent Tiers of this service
                if (serAff != null)
                {
                    // The parent assignment sits one level below the parent's current assignment.
                    // For example, a parent at Niveau 2 gives Niveau 3. serAff.AffectationCourante
                    // must be non-null here.
                    TiersAffectation tiersAff = Set<TiersAffectation>().Add(new TiersAffectation());
                    tiersAff.DateDeDebut = DateTime.Now;
                    tiersAff.Tiers = serviceDALROZO;
                    tiersAff.TiersId = serviceDALROZO.Id;
                    tiersAff.TiersPere = serAff;
                    tiersAff.TiersPereId = serAff.Id;
                    tiersAff.Niveau = serAff.AffectationCourante.Niveau + 1;

                    // The service's assignment list is replaced by this single entry. When serAff
                    // is null, Affectations is left as the constructor set it.
                    serviceDALROZO.Affectations = new List<TiersAffectation>();
                    serviceDALROZO.Affectations.Add(tiersAff);
                }


                Log.Info(string.Format("CD_ORGA : {0} - Le service '{1}' a été crée.", serviceQUARITO.Id, serviceQUARITO.LibelleService));
                // Incremented only on the creation path. A null label returns before reaching it.
                NbServicesAjoutes++;
            }

            return serviceDALROZO;
        }

        /// <summary>
        /// Only entries with a non-zero Id that are still active are checked. Deepest services come
        /// first: levels 3, 2 and 1 are handled before roots, which count as 0 when they have no
        /// current assignment.
        /// </summary>
        private void DeleteMissingServices()
        {
            // archive all services that are in the DALROZO database but not in the QUARITO database anymore
            foreach (Models.Ressources.Service serviceDALROZO in ServicesDALROZO.Where(sa => sa.Id != 0 && sa.Actif == true).OrderByDescending(sa => sa.AffectationCourante?.Niveau ?? 0)) // Order services by their depth in the whole tree (a service with no assignment counts as a root)
            {
                // Only services whose collectivité Numero matches, after trimming both sides, an
                // Id in CollectivitesQUARITO are checked, so services of other collectivités are
                // never archived here.
                if (CollectivitesQUARITO.FirstOrDefault(c => !string.IsNullOrEmpty(c.Id) && serviceDALROZO.Collectivite != null && serviceDALROZO.Collectivite.Numero != null && c.Id.Trim() == serviceDALROZO.Collectivite.Numero.Trim()) != null)
                {
                    // This comparison is exact, without trimming. A service with a null Numero
                    // never finds a match and is therefore archived.
                    if (ServicesQUARITO.FirstOrDefault(st => serviceDALROZO.Numero != null && st.Id == serviceDALROZO.Numero) == null)
                    {
                        ArchiverService(serviceDALROZO);
                    }
                }
            }
        }

        /// <summary>
        /// Archiving is a soft delete: the entity stays in the set with Actif false and a refreshed
        /// UpsizeTs.
        /// </summary>
        private void ArchiverService(Models.Ressources.Service serviceDALROZO)
        {
            serviceDALROZO.Actif = false;
            serviceDALROZO.UpsizeTs = DateTime.Now;

            NbServicesArchives++;
            Log.Info(string.Format("Le service '{0} - {1}' a été archivé.", serviceDALROZO.Numero, serviceDALROZO.Nom));
        }

        /// <summary>
        /// Reverses ArchiverService but leaves NbServicesArchives unchanged.
        /// </summary>
        private void DesarchiverService(Models.Ressources.Service serviceDALROZO)
        {
            serviceDALROZO.Actif = true;
            serviceDALROZO.UpsizeTs = DateTime.Now;

            Log.Info(string.Format("Le service '{0} - {1}' a été désarchivé.", serviceDALROZO.Numero, serviceDALROZO.Nom));
        }



        /// <summary>
        /// Each QUARITO agent is rejected with an error log if its CodeServicePere is empty or
        /// matches no Numero in ServicesDALROZO. Otherwise it is updated when an agent with the
        /// same Numero exists, and created if not.
        /// </summary>
        private void UpdateOrCreateAgentsDalrozo()
        {
            // ========== Agents =========

            Log.Info("-----------------------------------------------");
            Log.Info("Traitement des agents");

            foreach (AgentQUARITO agentQUARITO in AgentsQUARITO)
            {
                if (!string.IsNullOrEmpty(agentQUARITO.CodeServicePere))
                {
                    // Exact match on Numero, so services created earlier in this run by
                    // CreateServiceDalrozo are found too.
                    Models.Ressources.Service serviceAffectation = ServicesDALROZO.FirstOrDefault(s => s.Numero == agentQUARITO.CodeServicePere);
                    if (serviceAffectation != null)
                    {
                        if (string.IsNullOrEmpty(agentQUARITO.LibelleQualification))
                        {
                            // The placeholder is written into the source agent. The qualification
                            // lookup and any new qualification then use "NON RENSEIGNE" as their
                            // label.
                            agentQUARITO.LibelleQualification = "NON RENSEIGNE";
                        }

                        // Case-insensitive match through ToUpper on both sides, so "technicien"
                        // finds "TECHNICIEN".
                        Qualification qual = QualificationsDALROZO.FirstOrDefault(q => q.Libelle.ToUpper() == agentQUARITO.LibelleQualification.ToUpper()); // Choose the qualification according to QUARITO qualification

                        // If the qualification exists
                        if (qual != null)
                        {
                            Civilite civ = null;
                            if (!string.IsNullOrEmpty(agentQUARITO.LibelleCivilite))
                            {
                                // civ stays null when the label is empty or unmatched.
                                // UpdateAgentDalrozo then keeps the agent's existing civility.
                                civ = CivilitesDALROZO.FirstOrDefault(c => c.ContactTitleLabel.ToUpper() == agentQUARITO.LibelleCivilite.ToUpper()); // Choose the civility id according to QUARITO civility
                            }

                            // Agents are matched by Numero against the QUARITO Id. The first match
                            // wins if several share a number.
                            Agent agentDALROZO = AgentsDALROZO.FirstOrDefault(aa => aa.Numero == agentQUARITO.Id);
                            if (agentDALROZO != null)  // Update Agent
                            {
                                UpdateAgentDalrozo(agentDALROZO, agentQUARITO, serviceAffectation, qual, civ);
                            }
                            else // Create Agent
                            {
                                CreateAgentDalrozo(agentQUARITO, serviceAffectation, qual, civ);
                            }
                        }
                        // If the qualification does not exist
                        else
                        {
                            // Set up the qualification with default values
                            Qualification newQualification = new Qualification();
                            // The label keeps the QUARITO casing, and all rates and rights start
                            // at zero.
                            newQualification.Libelle = agentQUARITO.LibelleQualification;
                            newQualification.TauxHoraire = 0;
                            newQualification.DroitHabillement = 0;
                            newQualification.DroitOutillage = 0;
                            newQualification.DroitMateriel = 0;

                            // The new qualification is added to QualificationsDALROZO, so later
                            // agents with the same label find it instead of creating another.
                            QualificationsDALROZO.Add(newQualification); // Add the new qualification

                            Civilite civ = null;
                            if (!string.IsNullOrEmpty(agentQUARITO.LibelleCivilite))
                            {
                                civ = CivilitesDALROZO.FirstOrDefault(c => c.ContactTitleLabel.ToUpper() == agentQUARITO.LibelleCivilite.ToUpper()); // Choose the civility id according to QUARITO civility
                            }

                            // Update or create the agent with the new qualification that was created
                            Agent agentDALROZO = AgentsDALROZO.FirstOrDefault(aa => aa.Numero == agentQUARITO.Id);
                            if (agentDALROZO != null)  // Update Agent
                            {
                                UpdateAgentDalrozo(agentDALROZO, agentQUARITO, serviceAffectation, newQualification, civ);
                            }
                            else // Create Agent
                            {
                                CreateAgentDalrozo(agentQUARITO, serviceAffectation, newQualification, civ);
                            }
                        }
                    }
                    else
                    {
                        Log.Error(string.Format("CD_AGENT : {0} - Le service d'affectation '{1}' n'existe pas.", agentQUARITO.Id, agentQUARITO.CodeServicePere));
                    }
                }
                else
                {
                    Log.Error(string.Format("CD_AGENT : {0} - Le service d'affectation est obligatoire", agentQUARITO.Id));
                }
            }
        }

        /// <summary>
        /// Only agents with a non-zero Id are processed. For any other agent the method does
        /// nothing, so neither UpsizeTs nor NbAgentsModifies change. An empty NomAgent is logged
        /// and skips all updates.
        /// </summary>
        private void UpdateAgentDalrozo(Agent agentDALROZO, AgentQUARITO agentQUARITO, Tiers serAff, Qualification qual, Civilite civ)
        {
            if (agentDALROZO.Id != 0)
            {
                // isModified collects every change so that UpsizeTs and the counter are updated
                // only once, at the end.
                bool isModified = false;
                bool canContinueWithNull = true;

                // Check if the given fields are valid
                if (string.IsNullOrEmpty(agentQUARITO.NomAgent))
                {
                    Log.Error(string.Format("CD_AGENT : {0} - Le nom de l'agent n'est pas renseigné.", agentQUARITO.Id));
                    canContinueWithNull = false;
                }

                // Update the current agent's proprieties
                if (canContinueWithNull)
                {
                    agentDALROZO.ComputedProperties = true;
                    // Unarchive if the agent was archived
                    if (agentDALROZO.Actif == false)
                    {
                        // Reactivating an archived agent counts as a modification even if no field
                        // differs.
                        DesarchiverAgent(agentDALROZO);
                        isModified = true;
                    }

                    // Update the name
                    if (agentQUARITO.NomAgent != agentDALROZO.Nom)
                    {
                        agentDALROZO.Nom = agentQUARITO.NomAgent;
                        isModified = true;
                    }

                    // Update the first name
                    if (agentQUARITO.PrenomAgent != agentDALROZO.Prenom)
                    {
                        // First names longer than 50 characters are cut. For example, a
                        // 60-character name keeps its first 50 characters and is logged. A null
                        // first name is copied as null.
                        if (agentQUARITO.PrenomAgent != null && agentQUARITO.PrenomAgent.Length > 50)
                        {
                            Log.Info(string.Format("CD_AGENT : {0} - Le prénom de l'agent ({1}) excède la longueur maximale de 50 caractères, il sera tronqué.", agentQUARITO.Id, agentQUARITO.PrenomAgent));
                            agentDALROZO.Prenom = agentQUARITO.PrenomAgent.Substring(0, 50);
                        }
                        else
                        {
                            agentDALROZO.Prenom = agentQUARITO.PrenomAgent;
                        }

                        isModified = true;
                    }

                    // Update the civility
                    if (civ != null && agentDALROZO.CiviliteId != civ.Id)
                    {
                        // The civility changes only when a civility was resolved, and only the Id
                        // is set, not the navigation property.
                        agentDALROZO.CiviliteId = civ.Id;
                        isModified = true;
                    }


                    // Update the qualification
                    if (agentDALROZO.QualificationId != qual.Id)
                    {
                        // Both the reference and the Id are set, so the agent points at the given
                        // Qualification object even if its Id is still the default.
                        agentDALROZO.Qualification = qual;
                        agentDALROZO.QualificationId = qual.Id;
                        isModified = true;
                    }

                    // Update the service
                    if (AgentsQUARITO.Where(atpm => atpm.Id == agentQUARITO.Id).Count() > 1 && !string.IsNullOrEmpty(agentQUARITO.CodeServicePere))
                    {
                        // Only reached when the same directory Id appears more than once in
                        // AgentsQUARITO. In that case a code starting with "TOU" or "QUARITO" is
                        // redirected to the matching "sans affectation" service, and only when
                        // that setting is filled in.
                        if ((agentQUARITO.CodeServicePere.StartsWith("TOU") && !string.IsNullOrEmpty(QUARITOSettings.Collection["TalmetroSansAffectation"])) || (agentQUARITO.CodeServicePere.StartsWith("QUARITO") && !string.IsNullOrEmpty(QUARITOSettings.Collection["QUARITOSansAffectation"])))
                        {
                            // The agent is looked up again in AgentsDALROZO by Numero to read its
                            // assignment history.
                            Agent currentAgentDb = AgentsDALROZO.FirstOrDefault(a => a.Numero == agentQUARITO.Id);

                            TiersAffectation currentTiersAffectation = null; // Search the agent's current assignment
                            if (currentAgentDb != null)
                            {
                                if (currentAgentDb.Affectations == null)
                                {
                                    currentAgentDb.Affectations = new List<TiersAffectation>();
                                }

                                // Picks the open assignment (no end date) or the one ending
                                // soonest in the future. In LINQ to Objects a null DateDeFin sorts
                                // first, so an open-ended assignment wins.
                                currentTiersAffectation = currentAgentDb.Affectations.OrderBy(paf => paf.DateDeFin).FirstOrDefault(paf => paf.DateDeFin == null || paf.DateDeFin > GetCurrentDateTime());

                                if (currentTiersAffectation == null)
                                {
                                    // With no open assignment, falls back to the most recently
                                    // ended one.
                                    currentTiersAffectation = currentAgentDb.Affectations.OrderByDescending(paf => paf.DateDeFin).FirstOrDefault(paf => paf.DateDeFin <= GetCurrentDateTime());
                                }
                            }

                            if (currentTiersAffectation != null)
                            {
                                // Redirects only when the current parent is not already the "sans
                                // affectation" service. Both returns below leave the method
                                // immediately, skipping the roles step and the UpsizeTs/counter
                                // update, even when earlier fields changed.
                                if ((agentQUARITO.CodeServicePere.StartsWith("TOU") && currentTiersAffectation.TiersPere.Numero != QUARITOSettings.Collection["TalmetroSansAffectation"]) || (agentQUARITO.CodeServicePere.StartsWith("QUARITO") && currentTiersAffectation.TiersPere.Numero != QUARITOSettings.Collection["QUARITOSansAffectation"]))
                                {
                                    // serAff becomes the configured "sans affectation" service for
                                    // the code's prefix. It is null when that service is not in
                                    // ServicesDALROZO, which then ends the current assignment
                                    // below.
                                    serAff = ServicesDALROZO.FirstOrDefault(s => (agentQUARITO.CodeServicePere.StartsWith("TOU") && s.Numero == QUARITOSettings.Collection["TalmetroSansAffectation"]) || (agentQUARITO.CodeServicePere.StartsWith("QUARITO") && s.Numero == QUARITOSettings.Collection["QUARITOSansAffectation"]));
                                }
                                else
                                {
                                    return;
                                }
                            }
                            else
                            {
                                return;
                            }
                        }
                    }

                    if (serAff != null)
                    {
                        // A new assignment is created only when the parent changes. The current
                        // one is closed first, so at most one assignment stays open. Both the
                        // agent and serAff need a non-null AffectationCourante.
                        if (agentDALROZO.CurrentTiersParentId != serAff.Id)
                        {
                            agentDALROZO.AffectationCourante.DateDeFin = DateTime.Now;

                            TiersAffectation tiersAff = Set<TiersAffectation>().Add(new TiersAffectation());
                            tiersAff.DateDeDebut = DateTime.Now;
                            tiersAff.Tiers = agentDALROZO;
                            tiersAff.TiersId = agentDALROZO.Id;
                            tiersAff.TiersPere = serAff;
                            tiersAff.TiersPereId = serAff.Id;
                            tiersAff.Niveau = serAff.AffectationCourante.Niveau + 1;
                            // The full code extends the parent's code with the agent Id and a dot.
                            // For example, parent "1.5." and agent 42 give "1.5.42.".
                            tiersAff.CodeComplet = serAff.AffectationCourante.CodeComplet + agentDALROZO.Id + ".";

                            agentDALROZO.Affectations.Add(tiersAff);
                            isModified = true;
                        }
                    }
                    else
                    {
                        // With no service, the current assignment is closed without opening
                        // another. This change does not set isModified.
                        agentDALROZO.AffectationCourante.DateDeFin = DateTime.Now;
                    }

                    // Check if the agent has the correct role "AGENT", add role if not
                    if (agentDALROZO.TiersRoles.FirstOrDefault(tr => tr.RoleId == RoleId.AGENT) == null) // If the agent does not have the "AGENT" role
                    {
                        // The AGENT role is added only when missing. It is non-principal and dated
                        // with the context's current time.
                        TiersRole serRoleAgt = Set<TiersRole>().Add(new TiersRole());
                        serRoleAgt.RoleId = RoleId.AGENT;
                        serRoleAgt.TiersId = agentDALROZO.Id;
                        serRoleAgt.Tiers = agentDALROZO;
                        serRoleAgt.RolePrincipal = false;
                        serRoleAgt.DateDeDebut = Context.GetCurrentDateTime();

                        agentDALROZO.TiersRoles.Add(serRoleAgt);
                        isModified = true;
                    }
                }

                // update the UpsizeTs if modified
                if (isModified)
                {
                    // The timestamp, the log line and NbAgentsModifies change only when at least
                    // one change was recorded above.
                    agentDALROZO.UpsizeTs = DateTime.Now;
                    Log.Info(string.Format("CD_AGENT : {0} - L'agent '{1}' a été modifié.", agentQUARITO.Id, agentQUARITO.NomAgent));
                    NbAgentsModifies++;
                }
            }
        }
    }
}
