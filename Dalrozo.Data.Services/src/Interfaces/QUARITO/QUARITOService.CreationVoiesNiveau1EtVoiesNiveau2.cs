/*
 * Builds Entity Framework entities for roads read from the QUARITO source and keeps the service's
 * in-memory lookup lists in step with them. For a level-1 road it adds a Voirie, then reuses or
 * adds its nature, its road type and two commune addresses (types 7 and 8), and attaches an
 * assignment and a collectivity role for the given Tiers. Each entity added to a context set is
 * also appended to the matching cached list, so later roads in the same run reuse it instead of
 * adding a duplicate. The level-2 pass then walks the QUARITO roads, finds each one's level-1
 * parent in VoiesDALROZO and hands off to UpdateVoieDalrozoLevel2 or CreateVoieDalrozoLevel2.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using Dalrozo.Data.Models;
using Dalrozo.Data.Models.Interfaces.QUARITO;
using Dalrozo.Data.Models.Patrimoine;
using Dalrozo.Data.Models.Ressources;
using Dalrozo.Data.Models.References;
using Dalrozo.Utils;
using Dalrozo.Data.Mappings.Common;
using System.Xml.Serialization;
using System.Data.Entity;
using System.Web.UI;
using FluentScheduler;
using log4net;
using System.ComponentModel.DataAnnotations;
using PatrimoineEquipement = Dalrozo.Data.Models.Patrimoine.PatrimoineEquipement;
using Equipement = Dalrozo.Data.Models.Patrimoine.Equipement;

namespace Dalrozo.Data.Services.Interfaces.QUARITO
{
    public partial class QUARITOService : Service, ITPMService
    {
        #region Fonctions Outils

        /// <summary>
        /// Only adds entities to the context through Set&lt;T&gt;().Add, and nothing here saves
        /// them. collAff must not be null, because its Id and the object itself are read directly,
        /// and its name is what the level-2 pass later compares with LibelleCommune.
        /// </summary>
        private void CreateVoieDalrozoLevel1(VoieQUARITO voieQUARITO, Tiers collAff)
        {
            // Création de la voirie principale.
            var voirieDalrozo = Set<Models.Patrimoine.Voirie>().Add(new Models.Patrimoine.Voirie
            {
                Libelle = voieQUARITO.LibelleVoie,
                DateEntree = DateServeur.Date,
                SommeLargeursEnfants = false,
                SommeLongueursEnfants = false,
                SommeSurfacesEnfants = false,
                NombreDElement = 1,
                SommeNombreDElementsEnfants = false
            });

            // Lookup and creation both use the label passed through Truncate(50) then Trim, so a
            // nature created here is found again by the next road with the same source label.
            var naturePatrimoineDALROZO = NaturesPatrimoineDALROZO.FirstOrDefault(n => n.Libelle == voieQUARITO.LibelleNature.Truncate(50).Trim());
            if (naturePatrimoineDALROZO == null)
            {
                naturePatrimoineDALROZO = Set<NaturePatrimoine>().Add(new NaturePatrimoine
                {
                    Libelle = voieQUARITO.LibelleNature.Truncate(50).Trim(),
                    TypePatrimoine = TypePatrimoine.Immobilisation,
                    FTypeCoutDefUtilitaire = TypeCoutUtilisationVehicule.Km
                });
                voirieDalrozo.NaturePatrimoine = naturePatrimoineDALROZO;
                // Caching the new nature stops a second road with the same label from adding
                // another NaturePatrimoine in this run.
                NaturesPatrimoineDALROZO.Add(naturePatrimoineDALROZO);
                Log.Info($"CD_VOIE : {voieQUARITO.Id} - La nature '{voieQUARITO.LibelleNature.Truncate(50).Trim()}' a été créée.");
            }
            else
            {
                voirieDalrozo.NaturePatrimoine = naturePatrimoineDALROZO;
            }

            // Road types match on the exact source label, with no truncation or trimming, so
            // labels that differ only by spaces give separate types.
            var typeVoieDALROZO = TypeDeVoieDALROZO.FirstOrDefault(tv => tv.Libelle == voieQUARITO.Type);
            if (typeVoieDALROZO == null)
            {
                typeVoieDALROZO = Set<TypeDeVoie>().Add(new TypeDeVoie
                {
                    Libelle = voieQUARITO.Type
                });
                voirieDalrozo.CodeTypeDeVoie = typeVoieDALROZO.Id;
                voirieDalrozo.TypeDeVoie = typeVoieDALROZO;
                // As with natures, the cache makes later roads of this type reuse it instead of
                // adding a second TypeDeVoie.
                TypeDeVoieDALROZO.Add(typeVoieDALROZO);
                Log.Info($"CD_VOIE : {voieQUARITO.Id} - Le type de voie '{voieQUARITO.Type}' a été créé.");
            }
            else
            {
                voirieDalrozo.CodeTypeDeVoie = typeVoieDALROZO.Id;
                voirieDalrozo.TypeDeVoie = typeVoieDALROZO;
            }



            // Adresse.
            var voirieAdresse = PatrimoineAdresseVoirieEtBatimentDALROZO.FirstOrDefault(a => a.Adresse.CodePostal == voieQUARITO.CodePostal && a.Adresse.Ville == voieQUARITO.LibelleCommune && a.Adresse.CodeTypeAdresse == 7);
            // The list is created before either branch so that both address links added below go
            // into it.
            voirieDalrozo.Adresses = new List<PatrimoineAdresse>();
            if (voirieAdresse == null)
            {
                // With no type 7 address yet for this postal code and commune, a new Adresse is
                // added with the country fixed to France.
                var adresse = Set<Adresse>().Add(new Adresse
                {
                    CodePostal = voieQUARITO.CodePostal,
                    Ville = voieQUARITO.LibelleCommune,
                    Pays = "France",
                    CodeTypeAdresse = 7
                });
                // The summary is computed after the initializer so that FormatAdresseResume sees
                // the postal code, town and country already filled in.
                adresse.AdresseResume = FormatAdresseResume(adresse);
                var patrimoineAdresse = Set<PatrimoineAdresse>().Add(new PatrimoineAdresse
                {
                    PatrimoineId = voirieDalrozo.Id,
                    Patrimoine = voirieDalrozo,
                    AdresseId = adresse.Id,
                    Adresse = adresse
                });                
                voirieDalrozo.Adresses.Add(patrimoineAdresse);
                // Caching the link lets a later road in the same commune find this type 7 address
                // and reuse it.
                PatrimoineAdresseVoirieEtBatimentDALROZO.Add(patrimoineAdresse);
                Log.Info($"CD_VOIE : {voieQUARITO.Id} - L'adresse '{voieQUARITO.CodePostal + " " + voieQUARITO.LibelleCommune + " France"}' a été créée.");
            }
            else
            {
                // An existing address is shared: only a new PatrimoineAdresse is added, pointing
                // at the Adresse that was found.
                var patrimoineAdresse = Set<PatrimoineAdresse>().Add(new PatrimoineAdresse
                {
                    PatrimoineId = voirieDalrozo.Id,
                    Patrimoine = voirieDalrozo,
                    AdresseId = voirieAdresse.AdresseId,
                    Adresse = voirieAdresse.Adresse
                });
                voirieDalrozo.Adresses.Add(patrimoineAdresse);
                // The link is cached even though its address was already there; FirstOrDefault
                // still returns the earliest match, so reuse is unaffected.
                PatrimoineAdresseVoirieEtBatimentDALROZO.Add(patrimoineAdresse);
            }

            // The same search-or-create sequence is repeated for the type 8 address, so each new
            // road ends up with exactly two address links.
            var autreAdresse = PatrimoineAdresseVoirieEtBatimentDALROZO.FirstOrDefault(a => a.Adresse.CodePostal == voieQUARITO.CodePostal && a.Adresse.Ville == voieQUARITO.LibelleCommune && a.Adresse.CodeTypeAdresse == 8);
            if (autreAdresse == null)
            {
                var adresse = Set<Adresse>().Add(new Adresse
                {
                    CodePostal = voieQUARITO.CodePostal,
                    Ville = voieQUARITO.LibelleCommune,
                    Pays = "France",
                    CodeTypeAdresse = 8
                });
                adresse.AdresseResume = FormatAdresseResume(adresse);
                var patrimoineAdresse = Set<PatrimoineAdresse>().Add(new PatrimoineAdresse
                {
                    PatrimoineId = voirieDalrozo.Id,
                    Patrimoine = voirieDalrozo,
                    AdresseId = adresse.Id,
                    Adresse = adresse
                });
                voirieDalrozo.Adresses.Add(patrimoineAdresse);
                PatrimoineAdresseVoirieEtBatimentDALROZO.Add(patrimoineAdresse);
                // The log text matches the one for the type 7 address, so the two creations are
                // told apart in the log only by their order.
                Log.Info($"CD_VOIE : {voieQUARITO.Id} - L'adresse '{voieQUARITO.CodePostal + " " + voieQUARITO.LibelleCommune + " France"}' a été créée.");
            }
            else
            {
                var patrimoineAdresse = Set<PatrimoineAdresse>().Add(new PatrimoineAdresse
                {
                    PatrimoineId = voirieDalrozo.Id,
                    Patrimoine = voirieDalrozo,
                    AdresseId = autreAdresse.AdresseId,
                    Adresse = autreAdresse.Adresse
                });
                voirieDalrozo.Adresses.Add(patrimoineAdresse);
                PatrimoineAdresseVoirieEtBatimentDALROZO.Add(patrimoineAdresse);
            }

            // Associez le PatrimoineAffectation à la voie.
            var affectation = Set<PatrimoineAffectation>().Add(new PatrimoineAffectation
            {
                PatrimoineId = voirieDalrozo.Id,
                Patrimoine = voirieDalrozo,
                DateDebut = DateServeur.Date,
                Quantite = 1,
                Desinvestissement = false
            });
            // A new list is set so that the road carries just this one assignment.
            voirieDalrozo.Affectations = new List<PatrimoineAffectation>();
            voirieDalrozo.Affectations.Add(affectation);

            // The collectivity role starts at DateServeur itself, while the road entry and the
            // assignment use DateServeur.Date, the day part only.
            var collectivite = Set<BonsRoleTiers>().Add(new BonsRoleTiers
            {
                PatrimoineId = voirieDalrozo.Id,
                RoleId = RoleId.Collectivite,
                TiersId = collAff.Id,
                Tiers = collAff,
                DateDeDebut = DateServeur
            });
            voirieDalrozo.BonsRoleTiers = new List<BonsRoleTiers>();
            voirieDalrozo.BonsRoleTiers.Add(collectivite);
            // The level-2 pass reads CollectiviteDAffectation.Tiers.Nom, so this must hold a role
            // whose Tiers is set, as collectivite does here.
            voirieDalrozo.CollectiviteDAffectation = collectivite;
            // The road is registered in the in-memory list because the level-2 pass searches only
            // VoiesDALROZO.
            VoiesDALROZO.Add(voirieDalrozo);
            Log.Info($"CD_VOIE : {voieQUARITO.Id} - La voie '{voieQUARITO.LibelleVoie}' a été créée.");
            // Counts the roads created in this run; each call adds exactly one.
            NbVoiesAjoutees++;
        }

        /// <summary>
        /// This pass must run after the level-1 roads exist in VoiesDALROZO. A section whose
        /// parent matches on label, level 1 and commune name is updated if its Id is already stored
        /// in NumeroPatrimoine1, and created otherwise.
        /// </summary>
        private void UpdateOrCreateVoiesDalrozoLevel2()
        {
            Log.Info("Traitement du deuxième niveau. (tronçons)");
            // Every source road is visited, including those that were just used to create level-1
            // roads.
            foreach (var voie in VoiesQUARITO)
            {
                // Trouver la voie de niveau 1 correspondante à cette tronçon.
                var voieAlt1 = VoiesDALROZO.FirstOrDefault(va => va.Libelle == voie.LibelleVoie && va.Niveau == 1 && va.CollectiviteDAffectation.Tiers.Nom == voie.LibelleCommune);
                // The parent is the first road in VoiesDALROZO with the same label, level 1 and an
                // assigned collectivity named like the source commune; when several match, only
                // the first is used.
                if (voieAlt1 != null)
                {
                    // Cette voie existe-t-elle ?
                    var voieDalrozoLevel2 = VoiesDALROZO.FirstOrDefault(v => v.NumeroPatrimoine1 == voie.Id);
                    // Existence is decided only by NumeroPatrimoine1 being equal to the source Id,
                    // whatever parent was found above.
                    if (voieDalrozoLevel2 != null)
                    {
                        // L'objet existe.
                        UpdateVoieDalrozoLevel2(voieDalrozoLevel2, voie, voieAlt1);
                    }
                    else
                    {
                        // L'objet n'existe-pas.
                        CreateVoieDalrozoLevel2(voie, voieAlt1);
                    }
                }
                else
                {
                    // Without a parent, the section is logged and skipped, and the loop goes on
                    // with the next road.
                    Log.Error($"CD_VOIE : {voie.Id} - La voie de premier niveau '{voie.LibelleVoie}' est introuvable.");
                }
            }
        }
        #endregion
    }
}
