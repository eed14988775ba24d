/*
 * Synchronises buildings from the QUARITO source into the Dalrozo asset model, inside the partial
 * QUARITOService. CreateBatimentDalrozo checks one source building against in-memory lists of
 * services and roles. It then builds the building with its nature, address, assignment, role links
 * and status classification, adding each new reference row to the matching list so that later
 * buildings in the same run reuse it. DeleteMissingBatiments archives persisted top-level
 * buildings whose code no longer appears in BatimentsQUARITO. ArchiverBatiments carries the
 * archive on to open interventions and to descendants, and DesArchiverBatiments clears the archive
 * flags again.
 */
using Dalrozo.Data.DTOs;
using Dalrozo.Data.Models;
using Dalrozo.Data.Models.Commun;
using Dalrozo.Data.Models.Interfaces.QUARITO;
using Dalrozo.Data.Models.Interventions;
using Dalrozo.Data.Models.Patrimoine;
using Dalrozo.Data.Models.References;
using Dalrozo.Data.Models.Ressources;
using Dalrozo.Utils;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;

namespace Dalrozo.Data.Services.Interfaces.QUARITO
{
    public partial class QUARITOService : Service, ITPMService
    {
        /// <summary>
        /// Builds one Dalrozo building from a source row and ties it to collAff, the assignment
        /// authority, which is linked on every building created here. Nothing is created unless all
        /// checks pass, and each failed check writes its own error line.
        /// </summary>
        private void CreateBatimentDalrozo(BatimentQUARITO batimentQUARITO, Tiers collAff)
        {
            // Errors accumulate instead of returning early, so a row with no label and an unknown
            // manager yields two log lines in one pass, and no building.
            var valide = true;
            if (batimentQUARITO.LibelleBatiment == null)
            {
                Log.Error($"CD_BAT : {batimentQUARITO.Id} - Le libellé du bâtiment n'est pas renseigné.");
                valide = false;
            }

            Tiers ts = null;
            // A null manager label skips the check entirely and the building is created with no
            // manager link; only a non-null label must name a known service with the manager role.
            if (batimentQUARITO.LibelleGestionnaire != null)
            {
                // On récupère le service du bâtiment
                ts = ServicesDALROZO.FirstOrDefault(s => s.Nom != null && s.Nom == batimentQUARITO.LibelleGestionnaire);
                if (ts == null)
                {
                    Log.Error($"CD_BAT : {batimentQUARITO.Id} - Le service '{batimentQUARITO.LibelleGestionnaire}' n'existe pas.");
                    valide = false;
                }
                else if (ServicesGestionnairesDeBatimentDALROZO.FirstOrDefault(t => t.TiersId == ts.Id) == null)
                {
                    Log.Error($"CD_BAT : {batimentQUARITO.Id} - Le service '{batimentQUARITO.LibelleGestionnaire}' n'a pas le rôle 'Gestionnaire de bâtiment'.");
                    valide = false;
                }
            }

            Tiers tsp = null;
            // Same two-step check as the manager, against the owner-role list; a null owner label
            // means no owner link.
            if (batimentQUARITO.LibelleProprietaire != null)
            {
                // On récupère le service du bâtiment
                tsp = ServicesDALROZO.FirstOrDefault(s => s.Nom != null && s.Nom == batimentQUARITO.LibelleProprietaire);
                if (tsp == null)
                {
                    Log.Error($"CD_BAT : {batimentQUARITO.Id} - Le service '{batimentQUARITO.LibelleProprietaire}' n'existe pas.");
                    valide = false;
                }
                else if (ServicesProprietairesDALROZO.FirstOrDefault(t => t.TiersId == tsp.Id) == null)
                {
                    Log.Error($"CD_BAT : {batimentQUARITO.Id} - Le service '{batimentQUARITO.LibelleProprietaire}' n'a pas le rôle 'Propriétaire de patrimoine'.");
                    valide = false;
                }
            }

            // From here every check has passed; the value returned by each Add is kept as the new
            // entity so that navigation properties can point at it.
            if (valide)
            {
                // Bâtiment DALROZO
                var bat = Set<Models.Patrimoine.Batiment>().Add(new Models.Patrimoine.Batiment
                {
                    ComputedProperties = true,
                    NumeroPatrimoine1 = batimentQUARITO.Id,
                    Libelle = batimentQUARITO.LibelleBatiment,
                    DateEntree = DateServeur.Date,
                    SommeLargeursEnfants = false,
                    SommeLongueursEnfants = false,
                    SommeSurfacesEnfants = false,
                    NombreDElement = 1,
                    SommeNombreDElementsEnfants = false,
                    Surface = (decimal?)batimentQUARITO.Superficie
                });
                // Nature is optional; an empty or null label leaves the building with no nature.
                if (!string.IsNullOrEmpty(batimentQUARITO.LibelleNature))
                {
                    // On récupère la nature du bâtiment
                    var nature = NaturesPatrimoineDALROZO.FirstOrDefault(n => n.Libelle != null && n.Libelle == batimentQUARITO.LibelleNature.Truncate(50).Trim());
                    if (nature == null)
                    {
                        // On la crée si c'est nécessaire
                        var natNew = Set<NaturePatrimoine>().Add(new NaturePatrimoine
                        {
                            Libelle = batimentQUARITO.LibelleNature.Truncate(50).Trim(),
                            TypePatrimoine = Models.Patrimoine.TypePatrimoine.Batiment,
                            FTypeCoutDefUtilitaire = TypeCoutUtilisationVehicule.Pas_de_cout,
                            Ordre = 0
                        });
                        bat.NaturePatrimoine = natNew;
                        // Adding the new nature to the cached list is what prevents a duplicate
                        // nature when a later row has the same label.
                        NaturesPatrimoineDALROZO.Add(natNew);
                        Log.Info($"CD_BAT : {batimentQUARITO.Id} - La nature '{batimentQUARITO.LibelleNature.Truncate(50).Trim()}' a été créée.");
                    }
                    else
                    {
                        bat.NaturePatrimoine = nature;
                    }
                }
                // On récupère l'adresse du bâtiment
                var adresse = PatrimoineAdresseVoirieEtBatimentDALROZO.FirstOrDefault(a => a.Adresse.CodePostal == batimentQUARITO.CodePostal &&
                                                                   a.Adresse.Ville == batimentQUARITO.LibelleCommune &&
                                                                   a.Adresse.Numero == batimentQUARITO.Numero &&
                                                                   a.Adresse.Adresse1 == batimentQUARITO.Rue &&
                                                                   a.Adresse.CodeTypeAdresse == 5);
                bat.Adresses = new List<PatrimoineAdresse>();
                if (adresse == null)
                {
                    // On la crée si elle n'existe pas
                    var adr = Set<Adresse>().Add(new Adresse
                    {
                        CodePostal = batimentQUARITO.CodePostal,
                        Ville = batimentQUARITO.LibelleCommune,
                        Numero = batimentQUARITO.Numero,
                        Adresse1 = batimentQUARITO.Rue,
                        Pays = "France",
                        CodeTypeAdresse = 5
                    });
                    // The summary is computed only for a newly created address; a reused address
                    // keeps its own.
                    adr.AdresseResume = FormatAdresseResume(adr);
                    var bAdr = Set<PatrimoineAdresse>().Add(new PatrimoineAdresse
                    {
                        PatrimoineId = bat.Id,
                        Patrimoine = bat,
                        AdresseId = adr.Id,
                        Adresse = adr
                    });
                    bat.Adresses.Add(bAdr);
                    // Caching the link makes its Adresse findable by the lookup above, so two
                    // source buildings at the same street address share one Adresse row.
                    PatrimoineAdresseVoirieEtBatimentDALROZO.Add(bAdr);
                    Log.Info($"CD_BAT : {batimentQUARITO.Id} - L'adresse '{batimentQUARITO.Numero + " " + batimentQUARITO.Rue + " " + batimentQUARITO.CodePostal + " " + batimentQUARITO.LibelleCommune + " France"}' a été créée.");
                }
                else
                {
                    // Reuse still needs a fresh link row: the Adresse is shared, but each building
                    // gets its own PatrimoineAdresse.
                    var bAdr = Set<PatrimoineAdresse>().Add(new PatrimoineAdresse
                    {
                        PatrimoineId = bat.Id,
                        Patrimoine = bat,
                        AdresseId = adresse.AdresseId,
                        Adresse = adresse.Adresse
                    });
                    bat.Adresses.Add(bAdr);
                    PatrimoineAdresseVoirieEtBatimentDALROZO.Add(bAdr);
                }

                // Affectation DALROZO
                var aff = Set<PatrimoineAffectation>().Add(new PatrimoineAffectation
                {
                    PatrimoineId = bat.Id,
                    Patrimoine = bat,
                    DateDebut = DateServeur.Date,
                    Quantite = 1,
                    Desinvestissement = false
                });
                bat.Affectations = new List<PatrimoineAffectation>();
                bat.Affectations.Add(aff);

                // The assignment-authority role is always attached, and the same link is also
                // stored as CollectiviteDAffectation.
                var bonsRoleTiersAff = Set<BonsRoleTiers>().Add(new BonsRoleTiers()
                {
                    PatrimoineId = bat.Id,
                    RoleId = RoleId.Collectivité_d_affectation,
                    TiersId = collAff.Id,
                    Tiers = collAff,
                    DateDeDebut = DateServeur
                });
                bat.BonsRoleTiers = new List<BonsRoleTiers>();
                bat.BonsRoleTiers.Add(bonsRoleTiersAff);
                bat.CollectiviteDAffectation = bonsRoleTiersAff;

                // The manager link needs both a validated service and a configured role id; with
                // RoleGestionnaireDeBatimentId null the building is created without it, and
                // nothing is logged.
                if (ts != null && RoleGestionnaireDeBatimentId != null)
                {
                    var bonsRoleTiersGest = Set<BonsRoleTiers>().Add(new BonsRoleTiers()
                    {
                        PatrimoineId = bat.Id,
                        RoleId = RoleGestionnaireDeBatimentId.Value,
                        TiersId = ts.Id,
                        Tiers = ts,
                        DateDeDebut = DateServeur
                    });
                    bat.BonsRoleTiers.Add(bonsRoleTiersGest);
                }

                if (tsp != null && RoleProprietaireDeBatimentId != null)
                {
                    var bonsRoleTiersProp = Set<BonsRoleTiers>().Add(new BonsRoleTiers()
                    {
                        PatrimoineId = bat.Id,
                        RoleId = RoleProprietaireDeBatimentId.Value,
                        TiersId = tsp.Id,
                        Tiers = tsp,
                        DateDeDebut = DateServeur
                    });
                    bat.BonsRoleTiers.Add(bonsRoleTiersProp);
                }

                // The parent "Statut" classification is matched case-insensitively under parent id
                // 1. It is created on the first building even when that row has no status, and
                // caching it means at most one is created per run.
                var clStatut = ClassificationsDALROZO.FirstOrDefault(c => c.Libelle.ToUpper() == "STATUT" &&
                                                                        c.ClassificationPereId == 1);
                Classification clr = null;
                if (clStatut == null)
                {
                    // On la crée si elle n'existe pas
                    clStatut = Set<Classification>().Add(new Classification
                    {
                        Libelle = "Statut",
                        MasqTypePatrimoine = 7,
                        TypeClassification = TypeClassification.Exploitation,
                        ClassificationPereId = 1
                    });
                    ClassificationsDALROZO.Add(clStatut);
                    Log.Info($"La classification 'Statut' a été créée.");
                }
                if (!string.IsNullOrEmpty(batimentQUARITO.LibelleStatut))
                {
                    // The status value is looked up case-insensitively only among children of the
                    // Statut classification, so "Occupé" and "OCCUPÉ" resolve to the same entry.
                    clr = ClassificationsDALROZO.FirstOrDefault(c => c.Libelle.ToUpper() == batimentQUARITO.LibelleStatut.ToUpper() &&
                                                                    c.ClassificationPereId == clStatut.Id);
                    if (clr == null)
                    {
                        clr = Set<Classification>().Add(new Classification
                        {
                            Libelle = batimentQUARITO.LibelleStatut,
                            MasqTypePatrimoine = 7,
                            PremiereClassificationId = clStatut.Id,
                            PremiereClassification = clStatut,
                            TypeClassification = TypeClassification.Specifique, // On la considère comme une classification spécifique puisqu'elle ne fait pas partie du référentiel dalrozo
                            ClassificationPereId = clStatut.Id,
                            ClassificationPere = clStatut
                        });
                        ClassificationsDALROZO.Add(clr);
                        Log.Info($"La classification 'Statut/{batimentQUARITO.LibelleStatut}' a été créée.");
                    }
                }
                // Classifications is always initialised, and stays empty when the row has no
                // status.
                bat.Classifications = new List<PatrimoineClassification>();
                // On enregistre la classification dans le bâtiment
                if (clr != null)
                {
                    var clatmnt = Set<PatrimoineClassification>().Add(new PatrimoineClassification
                    {
                        ClassificationId = clr.Id,
                        Classification = clr,
                        PremiereClassificationId = clStatut.Id,
                        PremiereClassification = clStatut,
                        PatrimoineId = bat.Id,
                        Patrimoine = bat
                    });
                    bat.Classifications.Add(clatmnt);
                }

                // Registering the building in the cached list lets DeleteMissingBatiments and
                // later lookups see it within the same run.
                BatimentsDALROZO.Add(bat);
                Log.Info($"CD_BAT : {batimentQUARITO.Id} - Le bâtiment '{batimentQUARITO.LibelleBatiment}' a été crée.");
                NbBatimentsAjoutes++;
            }
        }

        /// <summary>
        /// Archives Dalrozo buildings that have no counterpart in BatimentsQUARITO, matched by
        /// NumeroPatrimoine1 against the source Id.
        /// </summary>
        private void DeleteMissingBatiments()
        {
            // Because && binds tighter than ||, a building qualifies if it is at level 1, or if
            // its current assignment's parent is a road asset. Id != 0 excludes buildings created
            // in this run and not yet saved. ToList fixes the set before archiving starts changing
            // Archivage flags.
            foreach (var batimentDalrozo in BatimentsDALROZO.Where(va => va.Id != 0 && !va.Archivage && (va.Niveau == 1 || va.AffectationCourante != null && va.AffectationCourante.PatrimoinePere != null && va.AffectationCourante.PatrimoinePere.TypePatrimoine == TypePatrimoine.Voirie)).ToList())
            {
                // A building whose NumeroPatrimoine1 is null never matches any source row and is
                // therefore archived.
                if (BatimentsQUARITO.FirstOrDefault(v => batimentDalrozo.NumeroPatrimoine1 != null && v.Id == batimentDalrozo.NumeroPatrimoine1) == null)
                {
                    ArchiverBatiments(batimentDalrozo);
                }
            }
        }

        /// <summary>
        /// Archives one building, cancels its open interventions and archives every unarchived
        /// descendant; the guard makes a second call on the same building do nothing.
        /// </summary>
        private void ArchiverBatiments(Models.Patrimoine.Batiment batimentDALROZO)
        {
            if (!batimentDALROZO.Archivage)
            {
                // On archive le Batiment
                batimentDALROZO.DateSortie = DateServeur;
                batimentDALROZO.Archivage = true;

                // On annule les interventions en cours concernant le batiment
                foreach (var inter in batimentDALROZO.Interventions)
                {
                    // Each intervention link is resolved against the cached InterventionsDALROZO
                    // list by its InterventionId.
                    var interventionDALROZO = InterventionsDALROZO.FirstOrDefault(i => i.Id == inter.InterventionId);
                    // Interventions already cancelled keep their original decision date and
                    // comment.
                    if (interventionDALROZO.EtatDemande != EtatDemande.Annulee)
                    {
                        interventionDALROZO.EtatDemande = EtatDemande.Annulee;
                        interventionDALROZO.DateDeLaDecision = DateTime.Now;
                        interventionDALROZO.CommentaireDecision = "Annulée suite à disparition du bâtiment dans la source de données";
                        Log.Info($"L'intervention {interventionDALROZO.Numero} a été annulée.");
                    }
                }
                Log.Info($"Le bâtiment '{batimentDALROZO.CompleteText}' a été archivée.");
                // Only the building itself is counted; descendants archived below are not added to
                // NbBatimentsArchives, and their interventions are not cancelled.
                NbBatimentsArchives += 1;

                // Descendants are found by substring on the current assignment's CodeComplet. For
                // id 42, a code such as "1.42.57." contains ".42." and matches, while "1.142.5."
                // does not, because the surrounding dots stop a partial number from matching.
                foreach (var pat in PatrimoinesDALROZO.Where(p => p.Id != 0 && p.Id != batimentDALROZO.Id && !p.Archivage && p.AffectationCourante != null && p.AffectationCourante.CodeComplet.Contains("." + batimentDALROZO.Id.ToString() + ".")).ToList())
                {
                    pat.Archivage = true;
                    pat.DateSortie = DateServeur;
                    Log.Info($"Le patrimoine '{pat.CompleteText}' a été archivé.");
                }
            }
        }

        /// <summary>
        /// The reverse of archiving: it clears the exit date on the asset and on every archived
        /// descendant, found with the same ".id." hierarchy match. Cancelled work requests are not
        /// restored, and the batimentsDALROZO parameter is not read.
        /// </summary>
        private void DesArchiverBatiments(Models.Patrimoine.Patrimoine patrimoineDALROZO, ICollection<Models.Patrimoine.Batiment> batimentsDALROZO)
        {
            if (patrimoineDALROZO.Archivage)
            {
                patrimoineDALROZO.DateSortie = null;
                patrimoineDALROZO.Archivage = false;
                // The filter requires b.Archivage, so any archived descendant is restored,
                // including one archived for another reason.
                foreach (var pat in PatrimoinesDALROZO.Where(b => b.Id != 0 && b.Id != patrimoineDALROZO.Id && b.Archivage && b.AffectationCourante != null && b.AffectationCourante.CodeComplet.Contains("." + patrimoineDALROZO.Id.ToString() + ".")).ToList())
                {
                    pat.Archivage = false;
                    pat.DateSortie = null;
                }
            }
        }

        /// <summary>
        /// Replaces null or empty parts with string.Empty before handing all six address parts, in
        /// this order, to AdresseExt.FormatAdresseResume.
        /// </summary>
        private string FormatAdresseResume(Adresse adr)
        {
            return AdresseExt.FormatAdresseResume(
                string.IsNullOrEmpty(adr.Numero) ? string.Empty : adr.Numero,
                string.IsNullOrEmpty(adr.Adresse1) ? string.Empty : adr.Adresse1,
                string.IsNullOrEmpty(adr.Adresse2) ? string.Empty : adr.Adresse2,
                string.IsNullOrEmpty(adr.CodePostal) ? string.Empty : adr.CodePostal,
                string.IsNullOrEmpty(adr.Ville) ? string.Empty : adr.Ville,
                string.IsNullOrEmpty(adr.Pays) ? string.Empty : adr.Pays,
                true);
        }
    }
}
