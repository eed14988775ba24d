/*
 * Creates level-2 road sections in the DALROZO model from QUARITO records and archives DALROZO
 * roads that the QUARITO data no longer contains. CreateVoieDalrozoLevel2 checks the managing
 * service first. It then builds a Voirie with its nature, road type, two addresses, a link to its
 * parent road, role links and classifications, creating any missing reference entity along the
 * way. Every entity it creates is added to the shared in-memory lists (NaturesPatrimoineDALROZO,
 * TypeDeVoieDALROZO, ClassificationsDALROZO, VoiesDALROZO…), so later records in the same run
 * reuse it instead of creating a duplicate. DeleteMissingVoies checks level-2 roads first, then
 * level-1 roads, and hands each road to archive to the recursive ArchiverVoies, which updates
 * NbVoiesArchivees and NbTronconsArchives.
 */
using Dalrozo.Data.Models.Commun;
using Dalrozo.Data.Models.Interfaces.QUARITO;
using Dalrozo.Data.Models.Interventions;
using Dalrozo.Data.Models.Patrimoine;
using Dalrozo.Data.Models.References;
using Dalrozo.Data.Models.Ressources;
using Dalrozo.Utils;
using log4net;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Dalrozo.Data.Services.Interfaces.QUARITO
{
    public partial class QUARITOService : Service, ITPMService
    {
        /// <summary>
        /// Builds nothing and only logs an error unless the service named by LibelleGestionnaire
        /// exists and holds the gestionnaire role. Each entity is created through
        /// Set&lt;T&gt;().Add and linked to the road by setting both its Id and its navigation
        /// property.
        /// </summary>
        private void CreateVoieDalrozoLevel2(VoieQUARITO voieQUARITO, Models.Patrimoine.Voirie voieAff)
        {
            // At most one error is logged, because the role check runs only when the service was
            // found.
            bool fine = true;
            // Exact, case-sensitive match on the service name; if several services share the name,
            // the first one wins.
            Models.Ressources.Service ts = ServicesDALROZO.FirstOrDefault(s => s.Nom == voieQUARITO.LibelleGestionnaire);
            if (ts == null)
            {
                Log.Error($"CD_VOIE : {voieQUARITO.Id} - Le service '{voieQUARITO.LibelleGestionnaire}' n'existe pas.");
                fine = false;
            }
            else
            {
                // The role check matches the found service's Id against TiersId in
                // ServicesGestionnairesDeVoirieDALROZO.
                if (ServicesGestionnairesDeVoirieDALROZO.FirstOrDefault(t => t.TiersId == ts.Id) == null)
                {
                    Log.Error($"CD_VOIE : {voieQUARITO.Id} - Le service '{voieQUARITO.LibelleGestionnaire}' n'a pas le rôle 'Gestionnaire'.");
                    fine = false;
                }
            }

            if (fine)
            {
                Models.Patrimoine.Voirie voieDALROZO = Set<Models.Patrimoine.Voirie>().Add(new Models.Patrimoine.Voirie());
                voieDALROZO.ComputedProperties = true;
                voieDALROZO.NumeroPatrimoine1 = voieQUARITO.Id;
                voieDALROZO.Libelle = voieQUARITO.Tronçon;
                // DateEntree keeps only the date part of DateServeur, while the role links and
                // archiving below store the full DateServeur value.
                voieDALROZO.DateEntree = this.DateServeur.Date;
                voieDALROZO.SommeLargeursEnfants = false;
                voieDALROZO.SommeLongueursEnfants = false;
                voieDALROZO.SommeSurfacesEnfants = false;
                voieDALROZO.NombreDElement = 1;
                voieDALROZO.SommeNombreDElementsEnfants = false;

                // The label is looked up with the same Truncate(50).Trim() normalisation that is
                // used when a nature is created, so a later record with the same label finds the
                // nature created here.
                NaturePatrimoine natureDALROZO = NaturesPatrimoineDALROZO.FirstOrDefault(n => n.Libelle == voieQUARITO.LibelleNature.Truncate(50).Trim());
                if (natureDALROZO == null)
                {
                    NaturePatrimoine naturePatrimoineDALROZO = Set<NaturePatrimoine>().Add(new NaturePatrimoine());
                    naturePatrimoineDALROZO.Libelle = voieQUARITO.LibelleNature.Truncate(50).Trim();
                    naturePatrimoineDALROZO.TypePatrimoine = TypePatrimoine.Voirie;
                    naturePatrimoineDALROZO.FTypeCoutDefUtilitaire = TypeCoutUtilisationVehicule.TauxNational;
                    voieDALROZO.NaturePatrimoine = naturePatrimoineDALROZO;
                    // Adding the new nature to the cache makes the next record with this label
                    // take the else branch instead of creating a second nature.
                    this.NaturesPatrimoineDALROZO.Add(naturePatrimoineDALROZO);
                    Log.Info($"CD_VOIE : {voieQUARITO.Id} - La nature '{voieQUARITO.LibelleNature.Truncate(50).Trim()}' a été créée.");
                }
                else
                {
                    voieDALROZO.NaturePatrimoine = natureDALROZO;
                }

                // Unlike the nature, the road type is matched on the raw, untrimmed Type value.
                TypeDeVoie typeDeVoieDALROZO = TypeDeVoieDALROZO.FirstOrDefault(tv => tv.Libelle == voieQUARITO.Type);
                if (typeDeVoieDALROZO == null)
                {
                    TypeDeVoie td = Set<TypeDeVoie>().Add(new TypeDeVoie());
                    td.Libelle = voieQUARITO.Type;
                    // td.Id is whatever the new TypeDeVoie holds right after Add, so the
                    // TypeDeVoie navigation set just below is what ties the road to the new type.
                    voieDALROZO.CodeTypeDeVoie = td.Id;
                    voieDALROZO.TypeDeVoie = td;
                    this.TypeDeVoieDALROZO.Add(td);
                    Log.Info($"CD_VOIE : {voieQUARITO.Id} - Le type de voie '{voieQUARITO.Type}' a été créé.");
                }
                else
                {
                    voieDALROZO.CodeTypeDeVoie = typeDeVoieDALROZO.Id;
                    voieDALROZO.TypeDeVoie = typeDeVoieDALROZO;
                }

                // Each road gets two address links for its postal code and commune: one to an
                // address with CodeTypeAdresse 7 and one to an address with CodeTypeAdresse 8. An
                // existing address of that type is reused; otherwise one is created with Pays
                // "France".
                PatrimoineAdresse adrVoieDALROZO = PatrimoineAdresseVoirieEtBatimentDALROZO.FirstOrDefault(a => a.Adresse.CodePostal == voieQUARITO.CodePostal && a.Adresse.Ville == voieQUARITO.LibelleCommune && a.Adresse.CodeTypeAdresse == 7);
                // The list is replaced, so after this block it holds exactly the two links built
                // here.
                voieDALROZO.Adresses = new List<PatrimoineAdresse>();
                if (adrVoieDALROZO == null)
                {
                    Adresse adresse = Set<Adresse>().Add(new Adresse());
                    adresse.CodePostal = voieQUARITO.CodePostal;
                    adresse.Ville = voieQUARITO.LibelleCommune;
                    adresse.Pays = "France";
                    adresse.CodeTypeAdresse = 7;
                    adresse.AdresseResume = FormatAdresseResume(adresse);
                    PatrimoineAdresse pa = Set<PatrimoineAdresse>().Add(new PatrimoineAdresse());
                    pa.PatrimoineId = voieDALROZO.Id;
                    pa.Patrimoine = voieDALROZO;
                    pa.AdresseId = adresse.Id;
                    pa.Adresse = adresse;
                    voieDALROZO.Adresses.Add(pa);
                    // Putting the link in the shared cache lets the next road in the same commune
                    // find this address and reuse it.
                    PatrimoineAdresseVoirieEtBatimentDALROZO.Add(pa);
                    Log.Info($"CD_VOIE : {voieQUARITO.Id} - L'adresse '" + $"{voieQUARITO.CodePostal} {voieQUARITO.LibelleCommune} France" + "' a été créée.");
                }
                else
                {
                    // Only the Adresse is reused; every road still gets its own new
                    // PatrimoineAdresse link.
                    PatrimoineAdresse pa = Set<PatrimoineAdresse>().Add(new PatrimoineAdresse());
                    pa.PatrimoineId = voieDALROZO.Id;
                    pa.Patrimoine = voieDALROZO;
                    pa.AdresseId = adrVoieDALROZO.AdresseId;
                    pa.Adresse = adrVoieDALROZO.Adresse;
                    voieDALROZO.Adresses.Add(pa);
                    PatrimoineAdresseVoirieEtBatimentDALROZO.Add(pa);
                }

                // Same lookup and creation as above, for type 8.
                PatrimoineAdresse adrBatimentDALROZO = PatrimoineAdresseVoirieEtBatimentDALROZO.FirstOrDefault(a => a.Adresse.CodePostal == voieQUARITO.CodePostal && a.Adresse.Ville == voieQUARITO.LibelleCommune && a.Adresse.CodeTypeAdresse == 8);
                if (adrBatimentDALROZO == null)
                {
                    Adresse adresse = Set<Adresse>().Add(new Adresse());
                    adresse.CodePostal = voieQUARITO.CodePostal;
                    adresse.Ville = voieQUARITO.LibelleCommune;
                    adresse.Pays = "France";
                    adresse.CodeTypeAdresse = 8;
                    adresse.AdresseResume = FormatAdresseResume(adresse);
                    PatrimoineAdresse pa = Set<PatrimoineAdresse>().Add(new PatrimoineAdresse());
                    pa.PatrimoineId = voieDALROZO.Id;
                    pa.Patrimoine = voieDALROZO;
                    pa.AdresseId = adresse.Id;
                    pa.Adresse = adresse;
                    voieDALROZO.Adresses.Add(pa);
                    PatrimoineAdresseVoirieEtBatimentDALROZO.Add(pa);
                    Log.Info($"CD_VOIE : {voieQUARITO.Id} - L'adresse '" + $"{voieQUARITO.CodePostal} {voieQUARITO.LibelleCommune} France" + "' a été créée.");
                }
                else
                {
                    PatrimoineAdresse pa = Set<PatrimoineAdresse>().Add(new PatrimoineAdresse());
                    pa.PatrimoineId = voieDALROZO.Id;
                    pa.Patrimoine = voieDALROZO;
                    pa.AdresseId = adrBatimentDALROZO.AdresseId;
                    pa.Adresse = adrBatimentDALROZO.Adresse;
                    voieDALROZO.Adresses.Add(pa);
                    PatrimoineAdresseVoirieEtBatimentDALROZO.Add(pa);
                }

                // The affectation makes voieAff the parent, with quantity 1 from today's date.
                // DeleteMissingVoies and ArchiverVoies find children through AffectationCourante
                // and its PatrimoinePere or PatrimoinePereId.
                PatrimoineAffectation pafVoirie = Set<PatrimoineAffectation>().Add(new PatrimoineAffectation());
                pafVoirie.Patrimoine = voieDALROZO;
                pafVoirie.PatrimoineId = voieDALROZO.Id;
                pafVoirie.PatrimoinePere = voieAff;
                pafVoirie.PatrimoinePereId = voieAff.Id;
                pafVoirie.DateDebut = DateServeur.Date;
                pafVoirie.Quantite = 1;
                pafVoirie.Desinvestissement = false;
                voieDALROZO.Affectations = new List<PatrimoineAffectation>();
                voieDALROZO.Affectations.Add(pafVoirie);

                // Copies the parent's CollectiviteDAffectation tiers under
                // RoleId.C_DBGestionnaireDeVoirie and also uses this link as the new road's own
                // CollectiviteDAffectation. voieAff.CollectiviteDAffectation must therefore be
                // non-null here.
                BonsRoleTiers brtColDA = Set<BonsRoleTiers>().Add(new BonsRoleTiers());
                brtColDA.PatrimoineId = voieDALROZO.Id;
                brtColDA.RoleId = RoleId.C_DBGestionnaireDeVoirie;
                brtColDA.TiersId = voieAff.CollectiviteDAffectation.TiersId;
                brtColDA.Tiers = voieAff.CollectiviteDAffectation.Tiers;
                brtColDA.DateDeDebut = DateServeur;
                voieDALROZO.BonsRoleTiers = new List<BonsRoleTiers>();
                voieDALROZO.BonsRoleTiers.Add(brtColDA);
                voieDALROZO.CollectiviteDAffectation = brtColDA;

                // A second role link for the validated service ts is added only when
                // RoleGestionnaireDeVoirieId is set; otherwise the road keeps just the
                // collectivité link.
                if (RoleGestionnaireDeVoirieId.HasValue)
                {
                    BonsRoleTiers brtGestDV = Set<BonsRoleTiers>().Add(new BonsRoleTiers());
                    brtGestDV.PatrimoineId = voieDALROZO.Id;
                    brtGestDV.RoleId = RoleGestionnaireDeVoirieId.Value;
                    brtGestDV.TiersId = ts.Id;
                    brtGestDV.Tiers = ts;
                    brtGestDV.DateDeDebut = DateServeur;
                    voieDALROZO.BonsRoleTiers.Add(brtGestDV);
                }

                /// Zone d'activité économique
                /// <summary>Zone d'activité économique</summary>
                Classification clZAE = ClassificationsDALROZO.FirstOrDefault(c => c.Libelle.ToUpper() == "ZAE" && c.ClassificationPereId == 4);
                // The ZAE root is looked up under ClassificationPereId 4 and the Statut root under
                // ClassificationPereId 1, both by comparing upper-cased labels.
                Classification clZAEv = null;

                /// Statut
                /// <summary>Statut</summary>
                Classification clStatut = ClassificationsDALROZO.FirstOrDefault(c => c.Libelle.ToUpper() == "STATUT" && c.ClassificationPereId == 1);
                Classification clStatutv = null;

                // A missing ZAE root is created as Niveau1 with parent 4 and mask 4, and cached so
                // later records find it.
                if (clZAE == null)
                {
                    clZAE = Set<Classification>().Add(new Classification());
                    clZAE.Libelle = "ZAE";
                    clZAE.MasqTypePatrimoine = 4;
                    clZAE.TypeClassification = TypeClassification.Niveau1;
                    clZAE.ClassificationPereId = 4;
                    ClassificationsDALROZO.Add(clZAE);
                    Log.Info("La classification 'Voirie/ZAE' a été créée.");
                }

                // ZAE is trimmed before the emptiness test, so a whitespace-only value creates no
                // classification; ZAE itself must not be null, or Trim throws.
                if (!string.IsNullOrEmpty(voieQUARITO.ZAE.Trim()))
                {
                    // The value is matched case-insensitively under the ZAE root, but a new
                    // classification stores the trimmed value with its original casing.
                    clZAEv = ClassificationsDALROZO.FirstOrDefault(c => c.Libelle.ToUpper() == voieQUARITO.ZAE.ToUpper().Trim() && c.ClassificationPereId == clZAE.Id);

                    if (clZAEv == null)
                    {
                        clZAEv = Set<Classification>().Add(new Classification());
                        clZAEv.Libelle = voieQUARITO.ZAE.Trim();
                        clZAEv.MasqTypePatrimoine = 4;
                        clZAEv.PremiereClassificationId = clZAE.Id;
                        clZAEv.PremiereClassification = clZAE;
                        clZAEv.TypeClassification = TypeClassification.Niveau2;
                        clZAEv.ClassificationPereId = clZAE.Id;
                        clZAEv.ClassificationPere = clZAE;
                        ClassificationsDALROZO.Add(clZAEv);
                        Log.Info($"La classification 'Voirie/ZAE/{voieQUARITO.ZAE}' a été créée.");
                    }
                }

                // A missing Statut root is created as Niveau1 with parent 1 and mask 7.
                if (clStatut == null)
                {
                    clStatut = Set<Classification>().Add(new Classification());
                    clStatut.Libelle = "Statut";
                    clStatut.MasqTypePatrimoine = 7;
                    clStatut.TypeClassification = TypeClassification.Niveau1;
                    clStatut.ClassificationPereId = 1;
                    ClassificationsDALROZO.Add(clStatut);
                    Log.Info("La classification 'Statut' a été créée.");
                }

                // Unlike ZAE, Statut is tested before trimming, so null and empty values are
                // skipped here.
                if (!string.IsNullOrEmpty(voieQUARITO.Statut))
                {
                    clStatutv = ClassificationsDALROZO.FirstOrDefault(c => c.Libelle.ToUpper() == voieQUARITO.Statut.ToUpper().Trim() && c.ClassificationPereId == clStatut.Id);

                    if (clStatutv == null)
                    {
                        clStatutv = Set<Classification>().Add(new Classification());
                        clStatutv.Libelle = voieQUARITO.Statut.Trim();
                        clStatutv.MasqTypePatrimoine = 7;
                        clStatutv.PremiereClassificationId = clStatut.Id;
                        clStatutv.PremiereClassification = clStatut;
                        clStatutv.TypeClassification = TypeClassification.Niveau2;
                        clStatutv.ClassificationPereId = clStatut.Id;
                        clStatutv.ClassificationPere = clStatut;
                        ClassificationsDALROZO.Add(clStatutv);
                        Log.Info($"La classification 'Statut/{voieQUARITO.Statut}' a été créée.");
                    }
                }

                // A classification link is added only for a value that was supplied; a record with
                // neither value leaves the road with an empty list.
                voieDALROZO.Classifications = new List<PatrimoineClassification>();
                if (clZAEv != null)
                {
                    PatrimoineClassification pcZAEv = Set<PatrimoineClassification>().Add(new PatrimoineClassification());
                    pcZAEv.ClassificationId = clZAEv.Id;
                    pcZAEv.Classification = clZAEv;
                    pcZAEv.PremiereClassificationId = clZAE.Id;
                    pcZAEv.PremiereClassification = clZAE;
                    pcZAEv.PatrimoineId = voieDALROZO.Id;
                    pcZAEv.Patrimoine = voieDALROZO;
                    voieDALROZO.Classifications.Add(pcZAEv);
                }
                if (clStatutv != null)
                {
                    PatrimoineClassification pcStatutv = Set<PatrimoineClassification>().Add(new PatrimoineClassification());
                    pcStatutv.ClassificationId = clStatutv.Id;
                    pcStatutv.Classification = clStatutv;
                    pcStatutv.PremiereClassificationId = clStatut.Id;
                    pcStatutv.PremiereClassification = clStatut;
                    pcStatutv.PatrimoineId = voieDALROZO.Id;
                    pcStatutv.Patrimoine = voieDALROZO;
                    voieDALROZO.Classifications.Add(pcStatutv);
                }

                // Adding the road to VoiesDALROZO makes it part of the set that DeleteMissingVoies
                // scans later.
                VoiesDALROZO.Add(voieDALROZO);
                Log.Info($"CD_VOIE : {voieQUARITO.Id} - Le tronçon '{voieQUARITO.LibelleVoie + "/" + voieQUARITO.Tronçon}' a été créé.");
                this.NbTronconsAjoutes++;
            }
        }

        /// <summary>
        /// Level-2 roads must be processed before level-1 roads, because the level-1 "all sections
        /// archived" test reads the Archivage flags that the first loop sets.
        /// </summary>
        private void DeleteMissingVoies()
        {
            // Roads with Id 0 or without a current affectation are skipped. A level-2 road counts
            // as missing when no QUARITO record has an Id equal to its NumeroPatrimoine1, the
            // value CreateVoieDalrozoLevel2 copies from voieQUARITO.Id.
            foreach (Models.Patrimoine.Voirie voieATALlevel2 in VoiesDALROZO.Where(va => va.Id != 0 && va.AffectationCourante != null && va.Niveau == 2))
            {
                if (VoiesQUARITO.FirstOrDefault(v => v.Id == voieATALlevel2.NumeroPatrimoine1) == null)
                {
                    ArchiverVoies(voieATALlevel2);
                }
            }

            foreach (Models.Patrimoine.Voirie voieATALlevel1 in VoiesDALROZO.Where(va => va.Id != 0 && va.AffectationCourante != null && va.Niveau == 1))
            {
                // A level-1 road is kept when a QUARITO record has the same LibelleVoie and a
                // LibelleCommune equal to the name of its collectivité tiers. A level-1 road with
                // no CollectiviteDAffectation never matches and is archived.
                if (VoiesQUARITO.FirstOrDefault(v => voieATALlevel1.CollectiviteDAffectation != null && v.LibelleVoie == voieATALlevel1.Libelle && v.LibelleCommune == voieATALlevel1.CollectiviteDAffectation.Tiers.Nom) == null)
                {
                    ArchiverVoies(voieATALlevel1);
                }
                else
                {
                    // A matched level-1 road is archived only if it has at least one current
                    // section and all of them are archived. For example, with 3 sections of which
                    // 2 are archived the road is kept, and with all 3 archived it is archived.
                    bool allTronconsDésinvestis = true;
                    // Unlike the outer filters, this one has no Id != 0 test, so sections created
                    // during this run are counted as well.
                    IEnumerable<Models.Patrimoine.Voirie> tronçonsDALROZO = VoiesDALROZO.Where(va => va.AffectationCourante != null && va.Niveau == 2 && va.AffectationCourante.PatrimoinePere.Id == voieATALlevel1.Id);
                    if (tronçonsDALROZO != null && tronçonsDALROZO.Count() > 0)
                    {
                        foreach (Models.Patrimoine.Voirie tronçonDALROZO in tronçonsDALROZO)
                        {
                            if (!tronçonDALROZO.Archivage)
                                allTronconsDésinvestis = false;
                        }
                        if (allTronconsDésinvestis)
                        {
                            ArchiverVoies(voieATALlevel1);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Archives a road and then, recursively, every road whose current affectation points to
        /// it. A road that is already archived keeps its dates and counters but still recurses, so
        /// its children are archived even when it was archived before. The recursion ends only if
        /// the parent links contain no cycle.
        /// </summary>
        private void ArchiverVoies(Models.Patrimoine.Voirie voieDALROZO)
        {
            if (!voieDALROZO.Archivage)
            {
                // DateSortie takes the full DateServeur timestamp, while the cancelled
                // interventions below get DateTime.Now as their decision date.
                voieDALROZO.DateSortie = DateServeur;
                voieDALROZO.Archivage = true;

                // Interventions must be non-null; every linked request that is not already
                // cancelled is set to Annulee.
                foreach (InterventionPatrimoine inter in voieDALROZO.Interventions)
                {
                    Intervention intervention = InterventionsDALROZO.FirstOrDefault(i => i.Id == inter.InterventionId);
                    // FirstOrDefault returns null if the linked request is not in
                    // InterventionsDALROZO, and the property access then throws. Requests already
                    // cancelled keep their original decision date and comment.
                    if (intervention.EtatDemande != EtatDemande.Annulee)
                    {
                        intervention.EtatDemande = EtatDemande.Annulee;
                        intervention.DateDeLaDecision = DateTime.Now;
                        // Only levels 1 and 2 get a decision comment and a log line; a request on
                        // a road of any other level is cancelled without a comment.
                        if (voieDALROZO.Niveau == 1)
                        {
                            intervention.CommentaireDecision = $"Annulée suite à disparition de la voie dans la source de données";
                            Log.Info($"L'intervention {intervention.Numero} a été annulée.");
                        }
                        else if (voieDALROZO.Niveau == 2)
                        {
                            intervention.CommentaireDecision = $"Annulée suite à disparition du tronçon dans la source de données";
                            Log.Info($"L'intervention {intervention.Numero} a été annulée.");
                        }
                    }
                }

                // Only levels 1 and 2 update a counter, and only on the first archiving, because
                // this block sits inside the !Archivage test.
                if (voieDALROZO.Niveau == 1)
                {
                    Log.Info($"La voie '{voieDALROZO.CompleteText}' a été archivée.");
                    this.NbVoiesArchivees++;
                }
                else if (voieDALROZO.Niveau == 2)
                {
                    Log.Info($"Le tronçon '{voieDALROZO.CompleteText}' a été archivé.");
                    this.NbTronconsArchives++;
                }
            }
            // Children are found by PatrimoinePereId, whereas DeleteMissingVoies compares
            // PatrimoinePere.Id.
            foreach (Models.Patrimoine.Voirie enfant in this.VoiesDALROZO.Where(v => v.AffectationCourante != null && v.AffectationCourante.PatrimoinePereId == voieDALROZO.Id))
            {
                ArchiverVoies(enfant);
            }
        }
    }
}
