/*
 * Synchronises the QUARITO source units in ServicesQUARITO with the Dalrozo service records in
 * ServicesDALROZO. Each source unit is matched to its authority in CollectivitesDALROZO, to a
 * parent unit and to a service nature. The Dalrozo record whose Numero equals the unit's Id is
 * then updated, or a new one is created. A parent that is not yet in ServicesDALROZO is built from
 * its own source record by AddParent, which climbs the chain recursively, and a nature that is not
 * found is added to NaturesServicesDALROZO. UpdateServiceDalrozo moves a unit under a new parent,
 * rewrites the hierarchy path codes of the units and agents below it, makes sure three roles are
 * present and counts the change in NbServicesModifies, while each rejected unit is logged and
 * skipped.
 */
using Dalrozo.Data.Models.Interfaces.QUARITO;
using Dalrozo.Data.Models.Ressources;
using Dalrozo.Utils;
using System;
using System.Data;
using System.Data.Entity;
using System.Linq;
using log4net;

namespace Dalrozo.Data.Services.Interfaces.QUARITO
{
    public partial class QUARITOService : Service, ITPMService
    {
        /// <summary>
        /// Traitement des services
        /// </summary>
        private void UpdateOrCreateServicesDalrozo()
        {
            Log.Info("-----------------------------------------------");
            Log.Info("Traitement des services");

            // Units are processed by level label, then by Id. This tends to create or move higher
            // levels before the units below them, so a parent is more likely to be found already
            // in ServicesDALROZO. When it is not, AddParent creates it on demand.
            foreach (var ser in ServicesQUARITO.OrderBy(s => s.LibelleNiveau).ThenBy(s => s.Id))
            {
                Collectivite collAff = null;
                // The authority is optional. With no code, collAff stays null and the unit goes
                // on; with a code that matches nothing, the unit is rejected at the final else.
                if (!string.IsNullOrEmpty(ser.CodeCollectivite))
                {
                    collAff = CollectivitesDALROZO.FirstOrDefault(c => c.Numero == ser.CodeCollectivite);
                }
                if(collAff != null || string.IsNullOrEmpty(ser.CodeCollectivite))
                {
                    Tiers serAff = null; 
                    // The marker is compared after ToUpper and Trim, so " non renseigne" is also
                    // treated as having no parent code. The lookup on the next line uses the raw
                    // code.
                    if (!string.IsNullOrEmpty(ser.CodeServicePere) && ser.CodeServicePere.ToUpper().Trim() != "NON RENSEIGNE")
                    {
                        serAff = ServicesDALROZO.FirstOrDefault(s => s.Numero == ser.CodeServicePere);
                    }
                    // When no Dalrozo parent was found by code, this decides whether the unit
                    // hangs directly under its authority instead.
                    if(serAff == null)
                    {
                        // A unit attaches to its authority when it is level "01", when its parent
                        // code has exactly three characters (for example "ABC"), or when it has no
                        // real parent code. If collAff is null here, serAff stays null and the
                        // unit falls through to the parent search in the source list.
                        if (ser.LibelleNiveau == "01" || (!string.IsNullOrEmpty(ser.CodeServicePere) && ser.CodeServicePere.Length == 3)
                            || string.IsNullOrEmpty(ser.CodeServicePere) || ser.CodeServicePere.ToUpper().Trim() == "NON RENSEIGNE")
                        {
                            serAff = collAff;
                        }
                    }
                    if(serAff != null)
                    {
                        // Id "QUARITO04" passes this check even without a nature label. If its label
                        // is null, the Truncate call on the next line acts on a null string.
                        if (!string.IsNullOrEmpty(ser.LibelleNature) || ser.Id == "QUARITO04")
                        {
                            NatureService nat = null;
                            // The nature is matched on its label after Truncate(50) and Trim, so
                            // labels that differ only past that cut or in outer spaces map to the
                            // same nature.
                            nat = NaturesServicesDALROZO.FirstOrDefault(n => n.Libelle == ser.LibelleNature.Truncate(50).Trim());
                            if(nat != null)
                            {
                                // Existing units are matched on Numero against the source Id,
                                // which acts as the business key between the two systems.
                                Dalrozo.Data.Models.Ressources.Service se = ServicesDALROZO.FirstOrDefault(sa => sa.Numero == ser.Id);
                                if (se != null)
                                {
                                    // Id 0 is never sent to UpdateServiceDalrozo. Such a record
                                    // is matched and counts as existing, so it is not created
                                    // again, but it is not updated.
                                    if (se.Id != 0)
                                        UpdateServiceDalrozo(se, ser, serAff, collAff, nat);
                                }
                                else
                                {
                                    // A unit with no match on Numero is created with the resolved
                                    // parent, authority and nature.
                                    CreateServiceDalrozo(ser, serAff, collAff, nat);
                                }

                            }
                            else
                            {
                                NatureService nos = new NatureService();
                                nos.Libelle = ser.LibelleNature.Truncate(50).Trim();
                                short niv;
                                // The level text becomes the nature level when it parses as a
                                // short: "01" gives 1. Empty or non-numeric text such as "A1"
                                // leaves Niveau unset.
                                if (!string.IsNullOrEmpty(ser.LibelleNiveau) && short.TryParse(ser.LibelleNiveau, out niv))
                                    nos.Niveau = niv;
                                NaturesServicesDALROZO.Add(nos);
                                Dalrozo.Data.Models.Ressources.Service se = ServicesDALROZO.FirstOrDefault(sa => sa.Numero == ser.Id);
                                if (se != null)
                                {
                                    if (se.Id != 0)
                                        UpdateServiceDalrozo(se, ser, serAff, collAff, nos);
                                }
                                else
                                {
                                    CreateServiceDalrozo(ser, serAff, collAff, nos);
                                }
                            }
                        }
                        else
                        {
                            // Units without a nature label (other than the Id exempted above) are
                            // logged and skipped.
                            Log.Error($"CD_ORGA : {ser.Id} - La nature de service est obligatoire.");
                        }
                    }
                    else
                    {
                        // The parent code did not resolve in Dalrozo and the unit does not qualify
                        // for its authority, so the parent's own source record is looked up by Id
                        // in order to build it first. An empty parent code reaches here only when
                        // the unit has no authority either, and then is logged as a missing parent
                        // with an empty code.
                        ServiceQUARITO serPere = ServicesQUARITO.FirstOrDefault(st => st.Id == ser.CodeServicePere);
                        if (serPere == null)
                        { 
                            Log.Error($"CD_ORGA : {ser.Id} - Le service d'affectation '{ser.CodeServicePere}' n'existe pas.");
                        }
                        else
                        {
                            // AddParent returns null on any error along the parent chain, and also
                            // when the parent already existed and was only updated. In both cases
                            // this unit is logged as having a missing parent.
                            serAff = AddParent(serPere);
                            if (serAff != null)
                            {
                                // This branch has no exception for Id "QUARITO04", so here a
                                // missing nature label always rejects the unit.
                                if (!string.IsNullOrEmpty(ser.LibelleNature))
                                {
                                    NatureService nat = null;
                                    nat = NaturesServicesDALROZO.FirstOrDefault(n => n.Libelle == ser.LibelleNature.Truncate(50).Trim());
                                    if (nat != null)
                                    {
                                        Dalrozo.Data.Models.Ressources.Service se = ServicesDALROZO.FirstOrDefault(sa => sa.Numero == ser.Id);
                                        if (se != null)
                                        {
                                            if (se.Id != 0)
                                                UpdateServiceDalrozo(se, ser, serAff, collAff, nat);
                                        }
                                        else
                                        {
                                            CreateServiceDalrozo(ser, serAff, collAff, nat);
                                        }

                                    }
                                    else
                                    {
                                        NatureService nos = new NatureService();
                                        nos.Libelle = ser.LibelleNature.Truncate(50).Trim();
                                        short niv;
                                        if (!string.IsNullOrEmpty(ser.LibelleNiveau) && short.TryParse(ser.LibelleNiveau, out niv))
                                            nos.Niveau = niv;
                                        NaturesServicesDALROZO.Add(nos);
                                        Dalrozo.Data.Models.Ressources.Service se = ServicesDALROZO.FirstOrDefault(sa => sa.Numero == ser.Id);
                                        if (se != null)
                                        {
                                            if (se.Id != 0)
                                                UpdateServiceDalrozo(se, ser, serAff, collAff, nos);
                                        }
                                        else
                                        {
                                            CreateServiceDalrozo(ser, serAff, collAff, nos);
                                        }
                                    }
                                }
                                else
                                {
                                    Log.Error($"CD_ORGA : {ser.Id} - La nature de service est obligatoire.");
                                }
                            }
                            else
                            {
                                Log.Error($"CD_ORGA : {ser.Id} - Le service d'affectation '{ser.CodeServicePere}' n'existe pas.");
                            }
                        }
                    }
                }
                else
                {
                    // The authority code was given but matched no record in CollectivitesDALROZO,
                    // so nothing is created or updated for this unit.
                    Log.Error($"CD_ORGA : {ser.Id} - La collectivité d'affectation '{ser.CodeCollectivite}' n'existe pas.");
                }
            }
        }

        /// <summary>
        /// Builds the Dalrozo unit for a source parent, resolving its own authority, parent and
        /// nature with the same rules as the main loop. It returns the created service, or null
        /// when a check fails or when the unit was found and updated rather than created.
        /// </summary>
        private Dalrozo.Data.Models.Ressources.Service AddParent(ServiceQUARITO serviceParent)
        {
            Collectivite collAff = null;
            if (!string.IsNullOrEmpty(serviceParent.CodeCollectivite))
            {
                collAff = CollectivitesDALROZO.FirstOrDefault(c => c.Numero == serviceParent.CodeCollectivite);
            }
            Dalrozo.Data.Models.Ressources.Service serviceCree = null;
            if (collAff != null || string.IsNullOrEmpty(serviceParent.CodeCollectivite))
            {
                Tiers serAff = null;
                // Unlike the main loop, "NON RENSEIGNE" is not excluded here. Such a code is
                // looked up as an ordinary parent number and, failing that, as a source Id.
                if (!string.IsNullOrEmpty(serviceParent.CodeServicePere))
                {
                    serAff = ServicesDALROZO.FirstOrDefault(s => s.Numero == serviceParent.CodeServicePere);
                }
                if (serAff == null)
                {
                    // Same attach-to-authority rule as in the main loop, minus the "NON RENSEIGNE"
                    // case.
                    if (serviceParent.LibelleNiveau == "01" || (!string.IsNullOrEmpty(serviceParent.CodeServicePere) && serviceParent.CodeServicePere.Length == 3)
                        || string.IsNullOrEmpty(serviceParent.CodeServicePere))
                    {
                        serAff = collAff;
                    }
                }
                if(serAff != null)
                {
                    if (!string.IsNullOrEmpty(serviceParent.LibelleNature))
                    {
                        NatureService nat = null;
                        nat = NaturesServicesDALROZO.FirstOrDefault(n => n.Libelle == serviceParent.LibelleNature.Truncate(50).Trim());
                        if (nat != null)
                        {
                            // When the parent is resolved directly, the unit is created without
                            // checking whether it already exists. Callers reach this only after
                            // failing to find the parent in ServicesDALROZO by its code.
                            serviceCree = CreateServiceDalrozo(serviceParent, serAff, collAff, nat);

                        }
                        else
                        {
                            // A missing nature is added with the normalised label and, when the
                            // level parses, a numeric level, the same way as in the main loop.
                            NatureService nos = new NatureService();
                            nos.Libelle = serviceParent.LibelleNature.Truncate(50).Trim();
                            short niv;
                            if (!string.IsNullOrEmpty(serviceParent.LibelleNiveau) && short.TryParse(serviceParent.LibelleNiveau, out niv))
                                nos.Niveau = niv;
                            NaturesServicesDALROZO.Add(nos);
                            serviceCree = CreateServiceDalrozo(serviceParent, serAff, collAff, nos);
                        }
                    }
                    else
                    {
                        Log.Error($"CD_ORGA : {serviceParent.Id} - La nature de service est obligatoire.");
                    }
                }
                else
                {
                    // The grandparent is not in Dalrozo yet, so its source record is fetched to
                    // build it first.
                    ServiceQUARITO serPere = ServicesQUARITO.FirstOrDefault(st => st.Id == serviceParent.CodeServicePere);
                    if (serPere == null)
                    {
                        Log.Error($"CD_ORGA : {serviceParent.Id} - Le service d'affectation '{serviceParent.CodeServicePere}' n'existe pas.");
                    }
                    else
                    {
                        // Recursion climbs one level per call until a parent resolves in
                        // ServicesDALROZO or attaches to its authority, or until a lookup fails
                        // and null propagates back down.
                        serAff = AddParent(serPere);
                        if (serAff != null)
                        {
                            if (!string.IsNullOrEmpty(serviceParent.LibelleNature))
                            {
                                NatureService nat = null;
                                nat = NaturesServicesDALROZO.FirstOrDefault(n => n.Libelle == serviceParent.LibelleNature.Truncate(50).Trim());
                                if (nat != null)
                                {
                                    // On this path an existing unit is updated and serviceCree
                                    // stays null, so the caller sees the same result as a failure.
                                    Dalrozo.Data.Models.Ressources.Service se = ServicesDALROZO.FirstOrDefault(sa => sa.Numero == serviceParent.Id);
                                    if (se != null)
                                    {
                                        if (se.Id != 0)
                                            UpdateServiceDalrozo(se, serviceParent, serAff, collAff, nat);
                                    }
                                    else
                                    {
                                        serviceCree = CreateServiceDalrozo(serviceParent, serAff, collAff, nat);
                                    }
                                }
                                else
                                {
                                    NatureService nos = new NatureService();
                                    nos.Libelle = serviceParent.LibelleNature.Truncate(50).Trim();
                                    short niv;
                                    if (!string.IsNullOrEmpty(serviceParent.LibelleNiveau) && short.TryParse(serviceParent.LibelleNiveau, out niv))
                                        nos.Niveau = niv;
                                    NaturesServicesDALROZO.Add(nos);
                                    Dalrozo.Data.Models.Ressources.Service se = ServicesDALROZO.FirstOrDefault(sa => sa.Numero == serviceParent.Id);
                                    if (se != null)
                                    {
                                        if (se.Id != 0)
                                            UpdateServiceDalrozo(se, serviceParent, serAff, collAff, nos);
                                    }
                                    else
                                    {
                                        serviceCree = CreateServiceDalrozo(serviceParent, serAff, collAff, nos);
                                    }
                                }
                            }
                            else
                            {
                                Log.Error($"CD_ORGA : {serviceParent.Id} - La nature de service est obligatoire.");
                            }
                        }
                        else
                        {
                            Log.Error($"CD_ORGA : {serviceParent.Id} - Le service d'affectation '{serviceParent.CodeServicePere}' n'existe pas.");
                        }
                    }
                }
            }
            else
            {
                Log.Error($"CD_ORGA : {serviceParent.Id} - La collectivité d'affectation '{serviceParent.CodeCollectivite}' n'existe pas.");
            }
            // Null unless CreateServiceDalrozo ran in one of the branches above.
            return serviceCree;
        }

        /// <summary>
        /// Applies the source values to an existing Dalrozo unit and marks it as modified only when
        /// at least one field, assignment or role actually changed.
        /// </summary>
        private void UpdateServiceDalrozo(Dalrozo.Data.Models.Ressources.Service serviceDALROZO, ServiceQUARITO serviceQUARITO, Tiers serAff, Collectivite collAff, NatureService nat)
        {
            // Callers already skip Id 0; this repeats the guard so a record with Id 0 is never
            // changed here.
            if (serviceDALROZO.Id != 0)
            {
                bool estModifier = false;
                bool saisieCorrecte = true;
                // A missing label rejects the whole update: no field, assignment or role is
                // touched and the counter is not incremented.
                if (String.IsNullOrEmpty(serviceQUARITO.LibelleService))
                {
                    Log.Error($"CD_ORGA : {serviceQUARITO.Id} - Le libellé du service n'est pas renseigné.");
                    saisieCorrecte = false;
                }
                if (saisieCorrecte)
                {
                    // ComputedProperties is set on every valid update, before any comparison,
                    // whether or not a change follows.
                    serviceDALROZO.ComputedProperties = true;
                    // An inactive unit that appears in the source feed is reactivated through
                    // DesarchiverService, and that alone counts as a modification.
                    if (!serviceDALROZO.Actif)
                    {
                        DesarchiverService(serviceDALROZO);
                        estModifier = true;
                    }
                    if (serviceQUARITO.LibelleService != serviceDALROZO.Nom)
                    {
                        serviceDALROZO.Nom = serviceQUARITO.LibelleService;
                        estModifier = true;
                    }
                    // collAff is checked before use. A unit with no authority code
                    // reaches this with collAff null.
                    if (collAff != null && collAff.Id != serviceDALROZO.CollectiviteId)
                    {
                        serviceDALROZO.CollectiviteId = collAff.Id;
                        serviceDALROZO.Collectivite = collAff;
                        estModifier = true;
                    }
                    // The nature is compared by Id. Both the navigation property and the code are
                    // set so that they stay consistent.
                    if (serviceDALROZO.CodeNatureService != nat.Id)
                    {
                        serviceDALROZO.NatureService = nat;
                        serviceDALROZO.CodeNatureService = nat.Id;
                        estModifier = true;
                    }
                    if (serAff != null)
                    {
                        // A change of parent closes the current assignment and opens a new one,
                        // and then repairs the path codes of everything below the unit.
                        if (serviceDALROZO.CurrentTiersParentId != serAff.Id)
                        {
                            serviceDALROZO.AffectationCourante.DateDeFin = DateTime.Now;
                            // The old path must be read before the new assignment is added,
                            // because the rewrite below replaces it with the new path.
                            string oldCodeComplet = serviceDALROZO.AffectationCourante.CodeComplet;
                            // The new level is the parent's level plus one, and the path is the
                            // parent's path plus this Id and a dot. For example, a parent path
                            // "1.5." and Id 12 give "1.5.12.".
                            TiersAffectation aff = Set<TiersAffectation>().Add(new TiersAffectation()
                            {
                                DateDeDebut = DateTime.Now,
                                Tiers = serviceDALROZO,
                                TiersId = serviceDALROZO.Id,
                                TiersPere = serAff,
                                TiersPereId = serAff.Id,
                                Niveau = serAff.AffectationCourante.Niveau + 1,
                                CodeComplet = serAff.AffectationCourante.CodeComplet + serviceDALROZO.Id + "."
                            });
                            serviceDALROZO.Affectations.Add(aff);
                            // Every other unit whose current path contains the old path gets that
                            // part replaced. With an old path "1.3.12." and a new one "1.5.12.", a
                            // child path "1.3.12.40." becomes "1.5.12.40.".
                            foreach (var sr in ServicesDALROZO.Where(x => x.Id != serviceDALROZO.Id && x.AffectationCourante.CodeComplet.Contains(oldCodeComplet)))
                            {
                                sr.AffectationCourante.CodeComplet = sr.AffectationCourante.CodeComplet.Replace(oldCodeComplet, aff.CodeComplet);
                            }
                            // Agents carry the same path codes and are rewritten the same way, so
                            // their position follows the moved unit.
                            foreach (var ag in AgentsDALROZO.Where(x => x.Id != serviceDALROZO.Id && x.AffectationCourante.CodeComplet.Contains(oldCodeComplet)))
                            {
                                ag.AffectationCourante.CodeComplet = ag.AffectationCourante.CodeComplet.Replace(oldCodeComplet, aff.CodeComplet);
                            }
                            estModifier = true;
                        }
                    }
                    else
                    {
                        // With no parent, the current assignment is closed and no new one replaces
                        // it. This change is not counted in estModifier.
                        serviceDALROZO.AffectationCourante.DateDeFin = DateTime.Now;
                    }

                    //Role : Service
                    if (serviceDALROZO.TiersRoles.FirstOrDefault(tr => tr.RoleId == RoleId.Service) == null)
                    {
                        // The role is added to the TiersRole set and also to the unit's TiersRoles
                        // collection, so the checks that follow see it at once.
                        TiersRole tiersRole = Set<TiersRole>().Add(new TiersRole());
                        tiersRole.RoleId = RoleId.Service;
                        tiersRole.TiersId = serviceDALROZO.Id;
                        tiersRole.Tiers = serviceDALROZO;
                        tiersRole.RolePrincipal = false;
                        tiersRole.DateDeDebut = Context.GetCurrentDateTime();
                        serviceDALROZO.TiersRoles.Add(tiersRole);
                        estModifier = true;
                    }

                    //Role : ServiceFacturable
                    if (serviceDALROZO.TiersRoles.FirstOrDefault(tr => tr.RoleId == RoleId.ServiceFacturable) == null)
                    {
                        TiersRole tiersRole = Set<TiersRole>().Add(new TiersRole());
                        tiersRole.RoleId = RoleId.ServiceFacturable;
                        tiersRole.TiersId = serviceDALROZO.Id;
                        tiersRole.Tiers = serviceDALROZO;
                        tiersRole.RolePrincipal = false;
                        tiersRole.DateDeDebut = Context.GetCurrentDateTime();
                        serviceDALROZO.TiersRoles.Add(tiersRole);
                        estModifier = true;
                    }

                    //Role : ServiceRecouvrable
                    if (serviceDALROZO.TiersRoles.FirstOrDefault(tr => tr.RoleId == RoleId.ServiceRecouvrable) == null)
                    {
                        TiersRole tiersRole = Set<TiersRole>().Add(new TiersRole());
                        tiersRole.RoleId = RoleId.ServiceRecouvrable;
                        tiersRole.TiersId = serviceDALROZO.Id;
                        tiersRole.Tiers = serviceDALROZO;
                        tiersRole.RolePrincipal = false;
                        tiersRole.DateDeDebut = Context.GetCurrentDateTime();
                        serviceDALROZO.TiersRoles.Add(tiersRole);
                        estModifier = true;
                    }
                }

                // Only a real change refreshes UpsizeTs, logs the update and increments
                // NbServicesModifies, which is shared with the rest of the service.
                if (estModifier)
                {
                    serviceDALROZO.UpsizeTs = DateTime.Now;
                    Log.Info($"CD_ORGA : {serviceQUARITO.Id} - Le service '{serviceQUARITO.LibelleService}' a été modifié.");
                    NbServicesModifies++;
                }
            }
        }
    }
}
