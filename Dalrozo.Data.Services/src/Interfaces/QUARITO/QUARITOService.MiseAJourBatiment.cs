/*
 * Brings one stored building (batimentDalrozo) in line with an incoming building record
 * (batimentQUARITO) and a given Tiers for the territorial collectivity role. It first checks the
 * incoming label and the manager and owner service names against cached lists. Only if every check
 * passes does it update the building's label, open affectation path, collectivity link, nature,
 * surface, type-5 address, manager and owner links, and its "Statut" classification. Reference
 * rows that are missing are created through Set<T>() and also added to the cached lists, so later
 * buildings in the same run can reuse them. Any change is logged and counted in
 * NbBatimentsModifies.
 */
using Dalrozo.Data.Models.References;
using Dalrozo.Data.Models.Ressources;
using Dalrozo.Data.Models.Interfaces.QUARITO;
using Dalrozo.Utils;
using FluentScheduler;
using log4net;
using System;
using System.Data.Entity;
using System.Linq;
using System.Linq.Expressions;
using Dalrozo.Data.Models.Patrimoine;

namespace Dalrozo.Data.Services.Interfaces.QUARITO
{
    public partial class QUARITOService : Service, ITPMService
    {
        /// <summary>
        /// Changes are made only on tracked entities and the cached lists. Nothing here saves them,
        /// so persisting the changes is left to the caller.
        /// </summary>
        private void UpdateBatimentDalrozo(Models.Patrimoine.Batiment batimentDalrozo, BatimentQUARITO batimentQUARITO, Tiers collAff)
        {
            // A building whose Id is 0 is skipped entirely, with no validation, log or count.
            if (batimentDalrozo.Id != 0)
            {
                // EstModifie decides the final log line and counter increment. AllUpdates turns
                // false on any failed check, and then no field of the building is touched.
                bool EstModifie = false;
                bool AllUpdates = true;
                // Only a null label fails this check. An empty string passes and is later copied
                // as the label.
                if (batimentQUARITO.LibelleBatiment == null)
                {
                    Log.Error(string.Format("CD_BAT : {0} - Le libellé du bâtiment n'est pas renseigné.", batimentQUARITO.Id));
                    AllUpdates = false;
                }
                Tiers service = null;
                // When the incoming manager label is null, service stays null. An active manager
                // link is then ended below and not replaced.
                if (batimentQUARITO.LibelleGestionnaire != null)
                {
                    // The match is exact and case-sensitive on Nom. The first service with that
                    // name wins.
                    service = ServicesDALROZO.FirstOrDefault(s => s.Nom != null && s.Nom == batimentQUARITO.LibelleGestionnaire);
                    if (service == null)
                    {
                        Log.Error(string.Format("CD_BAT : {0} - Le service '{1}' n'existe pas.", batimentQUARITO.Id, batimentQUARITO.LibelleGestionnaire));
                        AllUpdates = false;
                    }
                    else if (ServicesGestionnairesDeBatimentDALROZO.FirstOrDefault(t => t.TiersId == service.Id) == null)
                    {
                        Log.Error(string.Format("CD_BAT : {0} - Le service '{1}' n'a pas le rôle 'Gestionnaire de bâtiment'.", batimentQUARITO.Id, batimentQUARITO.LibelleGestionnaire));
                        AllUpdates = false;
                    }
                }
                Tiers serviceProprietaire = null;
                // Same two-step check as for the manager, this time against the owner-role cache.
                if (batimentQUARITO.LibelleProprietaire != null)
                {
                    serviceProprietaire = ServicesDALROZO.FirstOrDefault(s=> s.Nom != null && s.Nom == batimentQUARITO.LibelleProprietaire);
                    if (serviceProprietaire == null)
                    {
                        Log.Error(string.Format("CD_BAT : {0} - Le service '{1}' n'existe pas.", batimentQUARITO.Id, batimentQUARITO.LibelleProprietaire));
                        AllUpdates = false;
                    }
                    else if (ServicesProprietairesDALROZO.FirstOrDefault(t => t.TiersId == serviceProprietaire.Id) == null)
                    {
                        Log.Error(string.Format("CD_BAT : {0} - Le service '{1}' n'a pas le rôle 'Propriétaire de patrimoine'.", batimentQUARITO.Id, batimentQUARITO.LibelleProprietaire));
                        AllUpdates = false;
                    }
                }

                // Updates are all or nothing. One unknown service or a null label blocks even
                // unrelated fields such as the surface or the address.
                if (AllUpdates)
                {
                    // This is set before any comparison, so it is set even when nothing ends up
                    // changed.
                    batimentDalrozo.ComputedProperties = true;

                    // An archived building that appears in the incoming data is unarchived, and
                    // that alone counts as a change.
                    if (batimentDalrozo.Archivage)
                    {
                        DesArchiverBatiments(batimentDalrozo, BatimentsDALROZO);
                        EstModifie = true;
                    }

                    // The static string.Equals is ordinal and case-sensitive, so a change in
                    // letter case alone replaces the label.
                    if (!string.Equals(batimentQUARITO.LibelleBatiment, batimentDalrozo.Libelle))
                    {
                        batimentDalrozo.Libelle = batimentQUARITO.LibelleBatiment;
                        // Only the first affectation with no DateFin, the open one, gets its full
                        // path label rebuilt.
                        PatrimoineAffectation aff = Set<PatrimoineAffectation>().FirstOrDefault(a => a.PatrimoineId == batimentDalrozo.Id && a.DateFin == null);
                        if (aff != null)
                        {
                            // A root affectation (no parent id) takes the bare label. With a
                            // loaded parent, the path is the parent's full label plus "/" plus the
                            // new label, for example "Site A" and "Bât 1" give "Site A/Bât 1". If
                            // a parent id is set but the parent is not loaded, LibelleComplet is
                            // left as it was.
                            if (aff.PatrimoinePereId == null)
                            {
                                aff.LibelleComplet = batimentDalrozo.Libelle;
                            }
                            if (aff.PatrimoinePere != null)
                            {
                                aff.LibelleComplet = aff.PatrimoinePere.LibelleComplet + "/" + batimentDalrozo.Libelle;
                            }
                        }
                        EstModifie = true;
                    }

                    // The Tiers check uses reference inequality, so a different instance for the
                    // same tiers also starts a new link. collAff must not be null, because
                    // collAff.Id is read below.
                    if (batimentDalrozo.CollectiviteDAffectation == null || batimentDalrozo.CollectiviteDAffectation != null && batimentDalrozo.CollectiviteDAffectation.Tiers != collAff)
                    {
                        if (batimentDalrozo.CollectiviteDAffectation != null)
                        {
                            // The current link is closed at DateServeur rather than deleted, which
                            // keeps the history of collectivity links.
                            batimentDalrozo.CollectiviteDAffectation.DateDeFin = DateServeur;
                        }
                        // The new link is added both to the context set and to the building's
                        // collection, and it becomes the current CollectiviteDAffectation.
                        BonsRoleTiers brt = Set<BonsRoleTiers>().Add(new BonsRoleTiers());
                        brt.PatrimoineId = batimentDalrozo.Id;
                        brt.RoleId = RoleId.CollectiviteTerritoriale;
                        brt.TiersId = collAff.Id;
                        brt.Tiers = collAff;
                        brt.DateDeDebut = DateServeur;
                        batimentDalrozo.BonsRoleTiers.Add(brt);
                        batimentDalrozo.CollectiviteDAffectation = brt;
                        EstModifie = true;
                    }

                    // This block is entered when the building has no nature, when the incoming
                    // nature is empty, or when the stored label differs from the incoming label
                    // cut to 50 characters and then trimmed. For example, stored "Ecole" and
                    // incoming " Ecole " compare equal and skip the block.
                    if (batimentDalrozo.NaturePatrimoineId == null || string.IsNullOrEmpty(batimentQUARITO.LibelleNature) || !string.Equals(batimentDalrozo.NaturePatrimoine.Libelle, batimentQUARITO.LibelleNature.Truncate(50).Trim()))
                    {
                        // When the building has no nature and the incoming one is empty, nothing
                        // changes and the building is not marked modified.
                        if (batimentDalrozo.NaturePatrimoineId != null || !string.IsNullOrEmpty(batimentQUARITO.LibelleNature))
                        {
                            if (!string.IsNullOrEmpty(batimentQUARITO.LibelleNature))
                            {
                                // The cached natures are searched with the same truncate-then-trim
                                // form that is used for the comparison above.
                                NaturePatrimoine natureDalrozo = NaturesPatrimoineDALROZO.FirstOrDefault(n => n.Libelle == batimentQUARITO.LibelleNature.Truncate(50).Trim());
                                if (natureDalrozo == null)
                                {
                                    // A new nature is tracked in the context and added to the
                                    // cache so that later buildings with the same label reuse it.
                                    // Only the navigation is set here, not NaturePatrimoineId.
                                    NaturePatrimoine natPatri = Set<NaturePatrimoine>().Add(new NaturePatrimoine());
                                    natPatri.Libelle = batimentQUARITO.LibelleNature.Truncate(50).Trim();
                                    natPatri.Ordre = 0;
                                    natPatri.TypePatrimoine = TypePatrimoine.RUBRIQUE;
                                    natPatri.FTypeCoutDefUtilitaire = TypeCoutUtilisationVehicule.Alphabetique;
                                    batimentDalrozo.NaturePatrimoine = natPatri;
                                    NaturesPatrimoineDALROZO.Add(natPatri);
                                    Log.Info(string.Format("CD_BAT : {0} - La nature '{1}' a été créée.", batimentQUARITO.Id, batimentQUARITO.LibelleNature.Truncate(50).Trim()));
                                }
                                else
                                {
                                    batimentDalrozo.NaturePatrimoineId = natureDalrozo.Id;
                                    batimentDalrozo.NaturePatrimoine = natureDalrozo;
                                }
                            }
                            else
                            {
                                // An empty incoming nature clears the building's nature.
                                batimentDalrozo.NaturePatrimoineId = null;
                                batimentDalrozo.NaturePatrimoine = null;
                            }
                            EstModifie = true;
                        }
                    }

                    // Superficie is cast to decimal? and compared with lifted operators, so a null
                    // on one side only counts as a difference.
                    if (batimentDalrozo.Surface != (decimal?)batimentQUARITO.Superficie)
                    {
                        batimentDalrozo.Surface = (decimal?)batimentQUARITO.Superficie;
                        EstModifie = true;
                    }

                    // Only the first address link whose Adresse has CodeTypeAdresse 5 is synced. A
                    // building without one gets no address created here.
                    PatrimoineAdresse AdresseBatiment = batimentDalrozo.Adresses.FirstOrDefault(pad => pad.Adresse.CodeTypeAdresse == 5);
                    if (AdresseBatiment != null)
                    {
                        // The comparison uses the trimmed commune name but takes the postal code,
                        // number and street as they are.
                        if (AdresseBatiment.Adresse.CodePostal != batimentQUARITO.CodePostal || AdresseBatiment.Adresse.Ville != batimentQUARITO.LibelleCommune.Trim() || AdresseBatiment.Adresse.Numero != batimentQUARITO.Numero || AdresseBatiment.Adresse.Adresse1 != batimentQUARITO.Rue)
                        {
                            // Before creating a new address, a matching type-5 address is sought
                            // in the cached links, so buildings with the same address share one
                            // Adresse row.
                            PatrimoineAdresse padr = PatrimoineAdresseVoirieEtBatimentDALROZO.FirstOrDefault(a => a.Adresse.CodePostal == batimentQUARITO.CodePostal && a.Adresse.Ville == batimentQUARITO.LibelleCommune.Trim() && a.Adresse.Numero == batimentQUARITO.Numero && a.Adresse.Adresse1 == batimentQUARITO.Rue && a.Adresse.CodeTypeAdresse == 5);
                            if (padr == null)
                            {
                                // The new address takes its fields from the incoming record, with
                                // Pays fixed to "France". Its summary is built by
                                // FormatAdresseResume once all the fields are set.
                                Dalrozo.Data.Models.References.Adresse adrr = Set<Dalrozo.Data.Models.References.Adresse>().Add(new Dalrozo.Data.Models.References.Adresse());
                                adrr.CodePostal = batimentQUARITO.CodePostal;
                                adrr.Ville = batimentQUARITO.LibelleCommune.Trim();
                                adrr.Numero = batimentQUARITO.Numero;
                                adrr.Adresse1 = batimentQUARITO.Rue;
                                adrr.Pays = "France";
                                adrr.CodeTypeAdresse = 5;
                                adrr.AdresseResume = FormatAdresseResume(adrr);
                                AdresseBatiment.AdresseId = adrr.Id;
                                AdresseBatiment.Adresse = adrr;
                                Log.Info(string.Format("CD_BAT : {0} - L'adresse '{1}' a été créée.", batimentQUARITO.Id, batimentQUARITO.CodePostal + " " + batimentQUARITO.LibelleCommune + " France"));
                            }
                            else
                            {
                                // The existing link is repointed to the shared Adresse instead of
                                // editing the old one in place.
                                AdresseBatiment.AdresseId = padr.AdresseId;
                                AdresseBatiment.Adresse = padr.Adresse;
                            }
                            EstModifie = true;
                        }
                    }

                    // A manager link is active when its role matches, it started on or before
                    // DateServeur, and it has no end or ends after DateServeur. If
                    // RoleGestionnaireDeBatimentId is null, no link matches.
                    BonsRoleTiers roleGestionnaire = batimentDalrozo.BonsRoleTiers.FirstOrDefault(brt => (RoleGestionnaireDeBatimentId != null && brt.RoleId == RoleGestionnaireDeBatimentId.Value && brt.DateDeDebut <= DateServeur && (brt.DateDeFin == null || brt.DateDeFin > DateServeur)));
                    if (roleGestionnaire != null)
                    {
                        // The name comparison is case-sensitive. A changed or null incoming
                        // manager closes the active link, and a new one is created only when a
                        // validated service exists.
                        if (roleGestionnaire.Tiers.Nom != batimentQUARITO.LibelleGestionnaire)
                        {
                            roleGestionnaire.DateDeFin = DateServeur;
                            if (service != null)
                            {
                                BonsRoleTiers brt = Set<BonsRoleTiers>().Add(new BonsRoleTiers());
                                brt.PatrimoineId = batimentDalrozo.Id;
                                brt.RoleId = RoleGestionnaireDeBatimentId.Value;
                                brt.TiersId = service.Id;
                                brt.Tiers = service;
                                brt.DateDeDebut = DateServeur;
                                batimentDalrozo.BonsRoleTiers.Add(brt);
                            }
                            EstModifie = true;
                        }
                    }
                    else
                    {
                        if (service != null) // On ajoute le lien uniquement si le service n'est pas nulle
                        {
                            // Without a configured manager role id, no manager link is created and
                            // the building is not marked modified.
                            if (RoleGestionnaireDeBatimentId != null)
                            {
                                BonsRoleTiers brt = Set<BonsRoleTiers>().Add(new BonsRoleTiers());
                                brt.PatrimoineId = batimentDalrozo.Id;
                                brt.RoleId = RoleGestionnaireDeBatimentId.Value;
                                brt.TiersId = service.Id;
                                brt.Tiers = service;
                                brt.DateDeDebut = DateServeur;
                                batimentDalrozo.BonsRoleTiers.Add(brt);
                                EstModifie = true;
                            }
                        }
                    }

                    // Owner links follow the same active-at-DateServeur rule as manager links,
                    // using RoleProprietaireDeBatimentId.
                    BonsRoleTiers roleProprietaire = batimentDalrozo.BonsRoleTiers.FirstOrDefault(brt => (RoleProprietaireDeBatimentId != null && brt.RoleId == RoleProprietaireDeBatimentId.Value && brt.DateDeDebut <= DateServeur && (brt.DateDeFin == null || brt.DateDeFin > DateServeur)));
                    if (roleProprietaire != null)
                    {
                        // A changed or null incoming owner closes the active owner link. It is
                        // replaced only when serviceProprietaire was found and validated.
                        if (roleProprietaire.Tiers.Nom != batimentQUARITO.LibelleProprietaire)
                        {
                            roleProprietaire.DateDeFin = DateServeur;
                            if (serviceProprietaire != null)
                            {
                                BonsRoleTiers brt = Set<BonsRoleTiers>().Add(new BonsRoleTiers());
                                brt.PatrimoineId = batimentDalrozo.Id;
                                brt.RoleId = RoleProprietaireDeBatimentId.Value;
                                brt.TiersId = serviceProprietaire.Id;
                                brt.Tiers = serviceProprietaire;
                                brt.DateDeDebut = DateServeur;
                                batimentDalrozo.BonsRoleTiers.Add(brt);
                            }
                            EstModifie = true;
                        }
                    }
                    else
                    {
                        // With no active owner link, a new one is added only if an owner service
                        // was found and the owner role id is configured.
                        if (serviceProprietaire != null)
                        {
                            if (RoleProprietaireDeBatimentId != null)
                            {
                                BonsRoleTiers brt = Set<BonsRoleTiers>().Add(new BonsRoleTiers());
                                brt.PatrimoineId = batimentDalrozo.Id;
                                brt.RoleId = RoleProprietaireDeBatimentId.Value;
                                brt.TiersId = serviceProprietaire.Id;
                                brt.Tiers = serviceProprietaire;
                                brt.DateDeDebut = DateServeur;
                                batimentDalrozo.BonsRoleTiers.Add(brt);
                                EstModifie = true;
                            }
                        }
                    }

                    // The "Statut" parent is looked up under ClassificationPereId 1, ignoring case
                    // and surrounding spaces. If it is missing, it is created as a DOMAINE with
                    // mask 7 and cached.
                    Classification clStatut = ClassificationsDALROZO.FirstOrDefault(c => c.Libelle.Trim().ToUpper() == "STATUT" && c.ClassificationPereId == 1);
                    Classification clValueStatut = null;
                    if (clStatut == null)
                    {
                        clStatut = Set<Classification>().Add(new Classification());
                        clStatut.Libelle = "Statut";
                        clStatut.MasqTypePatrimoine = 7;
                        clStatut.TypeClassification = TypeClassification.DOMAINE;
                        clStatut.ClassificationPereId = 1;
                        ClassificationsDALROZO.Add(clStatut);
                        Log.Info(string.Format("La classification 'Statut' a été créée."));
                    }
                    // The ?.Trim() handles a null status. A status made only of whitespace is
                    // treated as absent.
                    if (!string.IsNullOrEmpty(batimentQUARITO.LibelleStatut?.Trim()))
                    {
                        // The incoming status is trimmed and both sides are upper-cased, so "
                        // public " finds a stored "Public". The stored label is not trimmed in
                        // this comparison.
                        clValueStatut = ClassificationsDALROZO.FirstOrDefault(c => c.Libelle.ToUpper() == batimentQUARITO.LibelleStatut.Trim().ToUpper() && c.ClassificationPereId == clStatut.Id);
                        if (clValueStatut == null)
                        {
                            // A missing status value is created as a COMPOSANT child of "Statut"
                            // and cached, so later buildings with the same status reuse it.
                            clValueStatut = Set<Classification>().Add(new Classification());
                            clValueStatut.Libelle = batimentQUARITO.LibelleStatut.Trim();
                            clValueStatut.MasqTypePatrimoine = 7;
                            clValueStatut.PremiereClassificationId = clStatut.Id;
                            clValueStatut.PremiereClassification = clStatut;
                            clValueStatut.TypeClassification = TypeClassification.COMPOSANT;
                            clValueStatut.ClassificationPereId = clStatut.Id;
                            clValueStatut.ClassificationPere = clStatut;
                            ClassificationsDALROZO.Add(clValueStatut);
                            Log.Info(string.Format("La classification 'Statut/{0}' a été créée.", batimentQUARITO.LibelleStatut.Trim()));
                        }
                    }
                    // The building's current status is its classification link whose
                    // classification has "Statut" as its parent.
                    PatrimoineClassification roleClassification = batimentDalrozo.Classifications.FirstOrDefault(cl => cl.Classification.ClassificationPereId == clStatut.Id);
                    if (roleClassification != null)
                    {
                        if (clValueStatut != null)
                        {
                            // When the status differs, ignoring case, the old status text inside
                            // the building label is replaced by the new one. For example, label
                            // "Ecole Public" with old "Public" and new "Privé" becomes "Ecole
                            // Privé". The link is then repointed.
                            if (roleClassification.Classification.Libelle.ToUpper().Trim() != clValueStatut.Libelle.ToUpper().Trim())
                            {
                                batimentDalrozo.Libelle = batimentDalrozo.Libelle.Replace(roleClassification.Classification.Libelle, clValueStatut.Libelle.Trim());
                                roleClassification.ClassificationId = clValueStatut.Id;
                                roleClassification.Classification = clValueStatut;
                                roleClassification.PremiereClassificationId = clStatut.Id;
                                roleClassification.PremiereClassification = clStatut;
                                EstModifie = true;
                            }
                        }
                        else
                        {
                            // No incoming status means the existing status link is deleted through
                            // the context.
                            Context.Delete<PatrimoineClassification>(roleClassification);
                            EstModifie = true;
                        }
                    }
                    else
                    {
                        // A building with no status link gets one only when the incoming record
                        // carries a status.
                        if (clValueStatut != null)
                        {
                            PatrimoineClassification pc = Set<PatrimoineClassification>().Add(new PatrimoineClassification());
                            pc.ClassificationId = clValueStatut.Id;
                            pc.Classification = clValueStatut;
                            pc.PremiereClassificationId = clStatut.Id;
                            pc.PremiereClassification = clStatut;
                            pc.PatrimoineId = batimentDalrozo.Id;
                            pc.Patrimoine = batimentDalrozo;
                            batimentDalrozo.Classifications.Add(pc);
                            EstModifie = true;
                        }
                    }
                }

                // EstModifie can only be true when AllUpdates passed, so a building rejected by
                // validation is never counted.
                if (EstModifie)
                {
                    Log.Info(string.Format("CD_BAT : {0} - Le bâtiment '{1}' a été modifié.", batimentQUARITO.Id, batimentQUARITO.LibelleBatiment));
                    NbBatimentsModifies++;
                }
            }
        }
    }
}
