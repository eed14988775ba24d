/*
 * Reconciles an existing road section record with one row from the QUARITO import, at the level of
 * its level-2 parent link, manager, nature, type, addresses and ZAE/Statut classifications.
 * Lookups go first to in-memory caches (ServicesDALROZO, NaturesPatrimoineDALROZO,
 * TypeDeVoieDALROZO, ClassificationsDALROZO, PatrimoineAdresseVoirieEtBatimentDALROZO), and each
 * entity created here is appended to its cache so later rows reuse it instead of creating a
 * duplicate. New rows are only added to the context through Set<T>().Add and navigation
 * properties; nothing is saved here. Every start and end date uses DateServeur, and
 * NbTronconsModifies counts records that changed.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Data.Entity;

using log4net;

using Dalrozo.Utils;
using Dalrozo.Data;
using Dalrozo.Data.Models;
using Dalrozo.Data.Models.Interfaces.QUARITO;
using Dalrozo.Data.Models.Ressources;
using Dalrozo.Data.Models.References;
using Dalrozo.Data.Models.Patrimoine;

namespace Dalrozo.Data.Services.Interfaces.QUARITO
{
  public partial class QUARITOService : Service, ITPMService
  {
    /// <summary>
    /// voieDalrozo is the stored record being updated, voieQUARITO the incoming row, and voieAff
    /// the parent that a new level-2 affectation points to. Each change sets isModified, so the
    /// closing log fires once per record however many fields changed.
    /// </summary>
    private void UpdateVoieDalrozoLevel2(Models.Patrimoine.Voirie voieDalrozo, VoieQUARITO voieQUARITO, Models.Patrimoine.Voirie voieAff)
    {

      // Records with Id 0 are skipped entirely: no log line and no count.
      if (voieDalrozo.Id != 0)
      {
        bool isModified = false;
        bool canBeTreated = true;

        // The manager is matched by exact name. ts is kept because it becomes the Tiers of the
        // road-manager role entry further down.
        var ts = ServicesDALROZO.FirstOrDefault(s => s.Nom == voieQUARITO.LibelleGestionnaire);
        if (ts == null)
        {
          Log.Error($"CD_VOIE : {voieQUARITO.Id} - Le service '{voieQUARITO.LibelleGestionnaire}' n'existe pas.");
          canBeTreated = false;
        }
        else
        {
          // Finding a service by name is not enough. It must also be listed among the tiers
          // holding the road-manager role, or the whole record is left untouched.
          if (ServicesGestionnairesDeVoirieDALROZO.FirstOrDefault(t => t.TiersId == ts.Id) == null)
          {
            Log.Error($"CD_VOIE : {voieQUARITO.Id} - Le service '{voieQUARITO.LibelleGestionnaire}' n'a pas le rôle 'Gestionnaire de voirie'.");
            canBeTreated = false;
          }
        }

        // When the record cannot be treated, isModified stays false, so only the error lines above
        // are logged.
        if (canBeTreated == true)
        {
          // Set whenever the record is processed, even if no other field ends up changing.
          voieDalrozo.ComputedProperties = true;

          // An archived record is restored through the cached VoiesDALROZO list, and that alone
          // counts as a modification.
          if (voieDalrozo.Archivage)
          {
            DesArchiverVoies(voieDalrozo, VoiesDALROZO);
            isModified = true;
          }

          // This queries the database rather than a cache. It takes the first open (DateFin null)
          // level-2 affectation of this record.
          PatrimoineAffectation aff_level2 = this.Set<PatrimoineAffectation>().Where(aff => aff.PatrimoineId == voieDalrozo.Id && aff.DateFin == null && aff.Niveau == 2).FirstOrDefault();

          // A new affectation is created when none is open or when the current parent's label
          // differs from the incoming road name. The old one is closed first, so at most one
          // level-2 link stays open. The new parent is always voieAff.
          if (aff_level2 == null || voieQUARITO.LibelleVoie != aff_level2.PatrimoinePere.Libelle)
          {
            if (aff_level2 != null)
              aff_level2.DateFin = DateServeur;

            var aff = this.Set<PatrimoineAffectation>().Add(new PatrimoineAffectation());
            aff.Patrimoine = voieDalrozo;
            aff.PatrimoineId = voieDalrozo.Id;
            aff.PatrimoinePere = voieAff;
            aff.PatrimoinePereId = voieAff.Id;
            aff.DateDebut = DateServeur;
            aff.Quantite = 1;
            aff.Desinvestissement = false;
            aff.Niveau = 2;
            voieDalrozo.Affectations.Add(aff);
            isModified = true;

            // If the new parent belongs to another collectivity, the current ResponsableParc entry
            // is closed. A new entry for the parent's tiers replaces it as
            // CollectiviteDAffectation.
            if (voieDalrozo.CollectiviteDAffectation.TiersId != voieAff.CollectiviteDAffectation.TiersId)
            {
              voieDalrozo.CollectiviteDAffectation.DateDeFin = DateServeur;

              var brt = this.Set<BonsRoleTiers>().Add(new BonsRoleTiers());
              brt.PatrimoineId = voieDalrozo.Id;
              brt.RoleId = RoleId.ResponsableParc;
              brt.TiersId = voieAff.CollectiviteDAffectation.TiersId;
              brt.Tiers = voieAff.CollectiviteDAffectation.Tiers;
              brt.DateDeDebut = DateServeur;
              voieDalrozo.BonsRoleTiers.Add(brt);
              voieDalrozo.CollectiviteDAffectation = brt;
            }
          }

          // The nature label is compared after Truncate(50) and Trim. The same normalised value is
          // used for the lookup, the creation and the log, so a later row with the same text finds
          // the nature created here.
          if (voieDalrozo.NaturePatrimoine.Libelle != voieQUARITO.LibelleNature.Truncate(50).Trim())
          {
            var nature = NaturesPatrimoineDALROZO.FirstOrDefault(n => n.Libelle == voieQUARITO.LibelleNature.Truncate(50).Trim());
            if (nature == null)
            {
              var np = this.Set<NaturePatrimoine>().Add(new NaturePatrimoine());
              np.TypePatrimoine = TypePatrimoine.Voirie;
              np.Libelle = voieQUARITO.LibelleNature.Truncate(50).Trim();
              np.FTypeCoutDefUtilitaire = TypeCoutUtilisationVehicule.AuKilometre;
              voieDalrozo.NaturePatrimoine = np;
              // Caching the new nature lets later rows in the same run reuse it.
              NaturesPatrimoineDALROZO.Add(np);
              Log.Info($"CD_VOIE : {voieQUARITO.Id} - La nature '{voieQUARITO.LibelleNature.Truncate(50).Trim()}' a été créée.");
            }
            else
              voieDalrozo.NaturePatrimoine = nature;
            isModified = true;
          }

          // Unlike the nature, the type label is compared and stored exactly as received, with no
          // truncation or trimming.
          if (voieDalrozo.TypeDeVoie.Libelle != voieQUARITO.Type)
          {
            var typeDeVoie = TypeDeVoieDALROZO.FirstOrDefault(tv => tv.Libelle == voieQUARITO.Type);
            if (typeDeVoie == null)
            {
              var tv = this.Set<TypeDeVoie>().Add(new TypeDeVoie());
              tv.Libelle = voieQUARITO.Type;
              voieDalrozo.CodeTypeDeVoie = tv.Id;
              voieDalrozo.TypeDeVoie = tv;
              TypeDeVoieDALROZO.Add(tv);
              Log.Info($"CD_VOIE : {voieQUARITO.Id} - Le type de voie '{voieQUARITO.Type}' a été créé.");
            }
            else
            {
              voieDalrozo.CodeTypeDeVoie = typeDeVoie.Id;
              voieDalrozo.TypeDeVoie = typeDeVoie;
            }
            isModified = true;
          }

          // Only an existing departure address is updated; none is added if the record has none. A
          // change in postal code or city first looks for an existing departure address with the
          // same values, so one Adresse row can be shared by several records.
          var paddp = voieDalrozo.Adresses.FirstOrDefault(pad => pad.Adresse.CodeTypeAdresse == (int)TypeAdresse.Depart);
          if (paddp != null)
          {
            if (paddp.Adresse.CodePostal != voieQUARITO.CodePostal || paddp.Adresse.Ville != voieQUARITO.LibelleCommune)
            {
              var adresse = PatrimoineAdresseVoirieEtBatimentDALROZO.FirstOrDefault(a => a.Adresse.CodePostal == voieQUARITO.CodePostal && a.Adresse.Ville == voieQUARITO.LibelleCommune && a.Adresse.CodeTypeAdresse == (int)TypeAdresse.Depart);
              if (adresse == null)
              {
                // The summary is computed after postal code, city, country and type are set,
                // because FormatAdresseResume takes the filled Adresse.
                Adresse ad = this.Set<Adresse>().Add(new Adresse());
                ad.CodePostal = voieQUARITO.CodePostal;
                ad.Ville = voieQUARITO.LibelleCommune;
                ad.Pays = "France";
                ad.CodeTypeAdresse = (int)TypeAdresse.Depart;
                ad.AdresseResume = FormatAdresseResume(ad);
                paddp.AdresseId = ad.Id;
                paddp.Adresse = ad;
                Log.Info($"CD_VOIE : {voieQUARITO.Id} - L'adresse '{voieQUARITO.CodePostal} {voieQUARITO.LibelleCommune} France' a été créée.");
              }
              else
              {
                paddp.AdresseId = adresse.AdresseId;
                paddp.Adresse = adresse.Adresse;
              }
              isModified = true;
            }
          }

          // The arrival address follows the same rules. It receives the same postal code and city
          // as the departure, since the row carries a single commune.
          var paddf = voieDalrozo.Adresses.FirstOrDefault(pad => pad.Adresse.CodeTypeAdresse == (int)TypeAdresse.Arrivee);
          if (paddf != null)
          {
            if (paddf.Adresse.CodePostal != voieQUARITO.CodePostal || paddf.Adresse.Ville != voieQUARITO.LibelleCommune)
            {
              var adresse = PatrimoineAdresseVoirieEtBatimentDALROZO.FirstOrDefault(a => a.Adresse.CodePostal == voieQUARITO.CodePostal && a.Adresse.Ville == voieQUARITO.LibelleCommune && a.Adresse.CodeTypeAdresse == (int)TypeAdresse.Arrivee);
              if (adresse == null)
              {
                Adresse ad = this.Set<Adresse>().Add(new Adresse());
                ad.CodePostal = voieQUARITO.CodePostal;
                ad.Ville = voieQUARITO.LibelleCommune;
                ad.Pays = "France";
                ad.CodeTypeAdresse = (int)TypeAdresse.Arrivee;
                ad.AdresseResume = FormatAdresseResume(ad);
                paddf.AdresseId = ad.Id;
                paddf.Adresse = ad;
                Log.Info($"CD_VOIE : {voieQUARITO.Id} - L'adresse '{voieQUARITO.CodePostal} {voieQUARITO.LibelleCommune} France' a été créée.");
              }
              else
              {
                paddf.AdresseId = adresse.AdresseId;
                paddf.Adresse = adresse.Adresse;
              }
              isModified = true;
            }
          }

          // Finds the manager entry in force now: matching role, started on or before DateServeur,
          // and not yet ended. Without a configured role id nothing matches, and the else branch
          // below creates nothing either.
          var brtg = voieDalrozo.BonsRoleTiers.FirstOrDefault(brt => { 
            if(RoleGestionnaireDeVoirieId.HasValue == true)
              return brt.RoleId == RoleGestionnaireDeVoirieId.Value && brt.DateDeDebut <= DateServeur && (!brt.DateDeFin.HasValue || brt.DateDeFin > DateServeur);
            return false;
          });

          if (brtg != null)
          {
            // On a change of manager, the old entry is closed and a new one opened for ts. Every
            // occurrence of the old name in the label is replaced, e.g. "Rue X/ServiceA" becomes
            // "Rue X/ServiceB".
            if (brtg.Tiers.Nom != voieQUARITO.LibelleGestionnaire)
            {
              brtg.DateDeFin = DateServeur;
              voieDalrozo.Libelle = voieDalrozo.Libelle.Replace(brtg.Tiers.Nom, voieQUARITO.LibelleGestionnaire);

              var brt = this.Set<BonsRoleTiers>().Add(new BonsRoleTiers());
              brt.PatrimoineId = voieDalrozo.Id;
              brt.RoleId = RoleGestionnaireDeVoirieId.Value;
              brt.TiersId = ts.Id;
              brt.Tiers = ts;
              brt.DateDeDebut = DateServeur;
              voieDalrozo.BonsRoleTiers.Add(brt);

              isModified = true;
            }
          }
          else if (RoleGestionnaireDeVoirieId.HasValue)
          {
            var brt = this.Set<BonsRoleTiers>().Add(new BonsRoleTiers());
            brt.PatrimoineId = voieDalrozo.Id;
            brt.RoleId = RoleGestionnaireDeVoirieId.Value;
            brt.TiersId = ts.Id;
            brt.Tiers = ts;
            brt.DateDeDebut = DateServeur;
            voieDalrozo.BonsRoleTiers.Add(brt);
            voieDalrozo.Libelle = voieDalrozo.Libelle = voieDalrozo.Libelle + "/" + voieQUARITO.LibelleGestionnaire;
            isModified = true;
          }

          // The ZAE type classification is looked up case-insensitively under parent id 4 and
          // created once if absent. Its Id scopes the value lookup and the record's existing
          // classification below.
          var clZAE = ClassificationsDALROZO.FirstOrDefault(c => (c.Libelle.ToUpper() == "ZAE" && c.ClassificationPereId.GetValueOrDefault() == 4));
          if (clZAE == null)
          {
            clZAE = this.Set<Classification>().Add(new Classification());
            clZAE.Libelle = "ZAE";
            clZAE.MasqTypePatrimoine = (int)TypePatrimoine.Voirie;
            clZAE.TypeClassification = TypeClassification.Type;
            clZAE.ClassificationPereId = 4;
            ClassificationsDALROZO.Add(clZAE);
            Log.Info($"La classification 'Voirie/ZAE' a été créée.");
          }

          Classification clZAEValue = null;
          // A null or empty ZAE leaves clZAEValue null, which later removes any ZAE classification
          // the record has.
          if (String.IsNullOrEmpty(voieQUARITO.ZAE) == false)
          {
            clZAEValue = ClassificationsDALROZO.FirstOrDefault(c => (c.Libelle.ToUpper() == voieQUARITO.ZAE.ToUpper() && c.ClassificationPereId == clZAE.Id));
            if (clZAEValue == null)
            {
              clZAEValue = this.Set<Classification>().Add(new Classification());
              clZAEValue.Libelle = voieQUARITO.ZAE;
              clZAEValue.MasqTypePatrimoine = (int)TypePatrimoine.Voirie;
              clZAEValue.PremiereClassificationId = clZAE.Id;
              clZAEValue.PremiereClassification = clZAE;
              clZAEValue.TypeClassification = TypeClassification.Valeur;
              clZAEValue.ClassificationPereId = clZAE.Id;
              clZAEValue.ClassificationPere = clZAE;
              ClassificationsDALROZO.Add(clZAEValue);
              Log.Info($"La classification 'Voirie/ZAE/{voieQUARITO.ZAE}' a été créée.");
            }
          }

          // Statut follows the same pattern under parent id 1, with the Utilitaire mask instead of
          // Voirie.
          var clStatut = ClassificationsDALROZO.FirstOrDefault(c => (c.Libelle.ToUpper() == "STATUT" && c.ClassificationPereId.GetValueOrDefault() == 1));
          if (clStatut == null)
          {
            clStatut = this.Set<Classification>().Add(new Classification());
            clStatut.Libelle = "Statut";
            clStatut.MasqTypePatrimoine = (int)TypePatrimoine.Utilitaire;
            clStatut.TypeClassification = TypeClassification.Type;
            clStatut.ClassificationPereId = 1;
            ClassificationsDALROZO.Add(clStatut);
            Log.Info($"La classification 'Statut' a été créée.");
          }

          Classification clStatutValue = null;
          if (String.IsNullOrEmpty(voieQUARITO.Statut) == false)
          {
            clStatutValue = ClassificationsDALROZO.FirstOrDefault(c => (c.Libelle.ToUpper() == voieQUARITO.Statut.ToUpper() && c.ClassificationPereId == clStatut.Id));
            if (clStatutValue == null)
            {
              clStatutValue = this.Set<Classification>().Add(new Classification());
              clStatutValue.Libelle = voieQUARITO.Statut;
              clStatutValue.MasqTypePatrimoine = (int)TypePatrimoine.Utilitaire;
              clStatutValue.PremiereClassificationId = clStatut.Id;
              clStatutValue.PremiereClassification = clStatut;
              clStatutValue.TypeClassification = TypeClassification.Valeur;
              clStatutValue.ClassificationPereId = clStatut.Id;
              clStatutValue.ClassificationPere = clStatut;
              ClassificationsDALROZO.Add(clStatutValue);
              Log.Info($"La classification 'Statut/{voieQUARITO.Statut}' a été créée.");
            }
          }

          // The record's current ZAE classification is the one whose value sits under the ZAE
          // type.
          var apczae = voieDalrozo.Classifications.FirstOrDefault(cl =>
          {
            return cl.Classification.ClassificationPereId == clZAE.Id;
          });
          if (apczae != null)
          {
            if (clZAEValue != null)
            {
              // Value comparison ignores case. Only NON and OUI touch the label: going from NON to
              // OUI turns "Hors ZAE/Rue X" into "ZAE/Rue X", and from OUI to NON "ZAE/Rue X"
              // becomes "Hors ZAE/Rue X".
              if (apczae.Classification.Libelle.ToUpper() != clZAEValue.Libelle.ToUpper())
              {
                if (apczae.Classification.Libelle.ToUpper() == "NON")
                  voieDalrozo.Libelle = voieDalrozo.Libelle.Replace("Hors ZAE", "ZAE");
                else if (apczae.Classification.Libelle.ToUpper() == "OUI")
                  voieDalrozo.Libelle = voieDalrozo.Libelle.Replace("ZAE", "Hors ZAE");

                apczae.ClassificationId = clZAEValue.Id;
                apczae.Classification = clZAEValue;
                apczae.PremiereClassificationId = clZAE.Id;
                apczae.PremiereClassification = clZAE;
                isModified = true;
              }
            }
            else
            {
              // With no incoming value, the prefix matching the old value is stripped and the link
              // row is deleted from the context.
              if (apczae.Classification.Libelle.ToUpper() == "NON")
                voieDalrozo.Libelle = voieDalrozo.Libelle.Replace("Hors ZAE/", string.Empty);
              else if (apczae.Classification.Libelle.ToUpper() == "OUI")
                voieDalrozo.Libelle = voieDalrozo.Libelle.Replace("ZAE/", string.Empty);

              this.Context.Delete<PatrimoineClassification>(apczae);
              isModified = true;
            }
          }
          else if (clZAEValue != null)
          {
            var apc = this.Set<PatrimoineClassification>().Add(new PatrimoineClassification());
            apc.ClassificationId = clZAEValue.Id;
            apc.Classification = clZAEValue;
            apc.PremiereClassificationId = clZAE.Id;
            apc.PremiereClassification = clZAE;
            apc.PatrimoineId = voieDalrozo.Id;
            apc.Patrimoine = voieDalrozo;
            voieDalrozo.Classifications.Add(apc);

            // Prefixes are added at the front, and ZAE is handled before Statut. A fresh record
            // "Rue X" with OUI and PUBLIC therefore ends as "Public/ZAE/Rue X".
            if (clZAEValue.Libelle.ToUpper() == "NON")
              voieDalrozo.Libelle = "Hors ZAE/" + voieDalrozo.Libelle;
            else if (clZAEValue.Libelle.ToUpper() == "OUI")
              voieDalrozo.Libelle = "ZAE/" + voieDalrozo.Libelle;

            isModified = true;
          }

          var apcstatut = voieDalrozo.Classifications.FirstOrDefault(cl =>
          {
            return cl.Classification.ClassificationPereId == clStatut.Id;
          });
          if (apcstatut != null)
          {
            if (clStatutValue != null)
            {
              if (apcstatut.Classification.Libelle.ToUpper() != clStatutValue.Libelle.ToUpper())
              {
                // The old value's text is replaced by the new value's text wherever it appears in
                // the label, e.g. "Public/Rue X" becomes "Privé/Rue X". string.Replace is
                // case-sensitive, so the label must hold the value as stored.
                voieDalrozo.Libelle = voieDalrozo.Libelle.Replace(apcstatut.Classification.Libelle, clStatutValue.Libelle);
                apcstatut.ClassificationId = clStatutValue.Id;
                apcstatut.Classification = clStatutValue;
                apcstatut.PremiereClassificationId = clStatut.Id;
                apcstatut.PremiereClassification = clStatut;
                isModified = true;
              }
            }
            else
            {
              // Both the mixed-case and upper-case spellings are removed. Any old value other than
              // PUBLIC is treated as Privé.
              if (apcstatut.Classification.Libelle.ToUpper() == "PUBLIC")
                voieDalrozo.Libelle = voieDalrozo.Libelle.Replace("Public", string.Empty).Replace("PUBLIC", string.Empty);
              else
                voieDalrozo.Libelle = voieDalrozo.Libelle.Replace("Privé", string.Empty).Replace("PRIVÉ", string.Empty);

              this.Context.Delete<PatrimoineClassification>(apcstatut);
              isModified = true;
            }
          }
          else if (clStatutValue != null)
          {
            var apc = this.Set<PatrimoineClassification>().Add(new PatrimoineClassification());
            apc.ClassificationId = clStatutValue.Id;
            apc.Classification = clStatutValue;
            apc.PremiereClassificationId = clStatut.Id;
            apc.PremiereClassification = clStatut;
            apc.PatrimoineId = voieDalrozo.Id;
            apc.Patrimoine = voieDalrozo;
            voieDalrozo.Classifications.Add(apc);

            // Any value other than PUBLIC, case-insensitively, gets the "Privé/" prefix. For
            // example, "Communal" still yields "Privé/Rue X".
            if (clStatutValue.Libelle.ToUpper() == "PUBLIC")
              voieDalrozo.Libelle = "Public/" + voieDalrozo.Libelle;
            else
              voieDalrozo.Libelle = "Privé/" + voieDalrozo.Libelle;

            isModified = true;
          }

        }

        if (isModified == true)
        {
          // The section is identified by road name and section from the incoming row, not by the
          // stored label.
          Log.Info($"CD_VOIE : {voieQUARITO.Id} - Le tronçon '{voieQUARITO.LibelleVoie + "/" + voieQUARITO.Tronçon}' a été modifié.");
          NbTronconsModifies++;
        }
      }
    }

  }

}
