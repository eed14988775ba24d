/*
 * Builds lists of non-archived patrimoine items, loaded without change tracking, and marks each
 * one authorised or hidden for the connected user. Each list method loads entities with their
 * nature, tiers roles, assignments and characteristic graphs, fetches the user's collectivité
 * assignments (plus type and nature assignments for equipment and sites) and passes everything to
 * ProcessPatrimoines. ProcessPatrimoines picks each item's current collectivité role and calls
 * SetPermissions, which can only withdraw Autorise and Affiche, never grant them. Items left
 * unauthorised have their loaded characteristics cleared. Both list methods call
 * Context.Initialize(shared: true) just before returning.
 */
using Dalrozo.Data.Models.Configuration;
using Dalrozo.Data.Models.Patrimoine;
using Dalrozo.Data.Models.Ressources;
using Dalrozo.Data.Services.Configuration;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;

namespace Dalrozo.Data.Services.Patrimoine
{
    public partial class PatrimoineService : Service<Data.Models.Patrimoine.Patrimoine>, IPatrimoineService
    {
        private IEnumerable<Data.Models.Patrimoine.Patrimoine> GetEquipementsActifsList()
        {
            Context.Initialize();
            // Prefix for the raw SQL table names: a SchemaName of "S" gives "S.Patrimoine", and an
            // empty or null SchemaName leaves the names unqualified.
            string text = ((!string.IsNullOrEmpty(Context.SchemaName)) ? (Context.SchemaName + ".") : string.Empty);
            // Ids of Patrimoine rows with type code 1, 2 or 4 that have no PatrimoineEquipement
            // row; both the equipment query and the site query below drop these ids.
            List<int> excludedList = Context.Database.SqlQuery<int>("SELECT code_pa FROM " + text + "Patrimoine WHERE code_type_patrimoine IN(1,2,4) AND code_pa NOT IN (SELECT code_pa FROM " + text + "PatrimoineEquipement)").ToList();
            var caracteristiquesInclude = this.Set<PatrimoineEquipement>().Include((PatrimoineEquipement x) => x.NaturePatrimoine).Include((PatrimoineEquipement x) => x.BonsRoleTiers).Include((PatrimoineEquipement x) => x.Affectations)
                .Include((PatrimoineEquipement x) => from e in x.Adresses
                    select e.Adresse)
                .Include(string.Join(".", "Caracteristiques", "Caracteristique"))
                .Include(string.Join(".", "Caracteristiques", "EquipementValeurCaracteristiqueListes", "EquipementValeurCaracteristique"));
            // The relevé characteristic path is added only when the database is not Oracle or is
            // Oracle 12.
            if (!Context.IsOracle() || Context.IsOracle12())
            {
                caracteristiquesInclude = caracteristiquesInclude.Include(string.Join(".", "Caracteristiques", "EquipementReleveCaracteristiques", "ValeurCaracteristiqueReleve", "ValeurCaracteristiqueListeReleves"));
            }
            // AsNoTracking detaches the results, so the context does not track the later in-memory
            // changes to Autorise, Affiche and Caracteristiques.
            List<PatrimoineEquipement> patrimoinesEquipement = caracteristiquesInclude.Where((PatrimoineEquipement x) => !excludedList.Contains(x.Id) && !x.Archivage).AsNoTracking().ToList();
            List<Site> patrimoinesSite = (from x in this.Set<Site>().Include((Site x) => x.NaturePatrimoine).Include((Site x) => x.BonsRoleTiers).Include((Site x) => x.Affectations)
                where !excludedList.Contains(x.Id) && !x.Archivage
                select x).AsNoTracking().ToList();
            int iduser = UtilisateursService.GetConnectedUserId();
            // In SetPermissions an empty list of any of these three kinds applies no restriction
            // for that criterion.
            List<UtilisateurAffectationTiers> collectivitesAutorisees = UtilisateurAffectationTiersService.GetUtilisateurAffectationsTiers(RoleId.Collectivite, iduser).ToList();
            List<UtilisateurAffectationTypePatrimoine> typesAutorises = UtilisateurAffectationTypePatrimoineService.GetUtilisateurAffectationsTypePatrimoine(iduser).ToList();
            List<UtilisateurAffectationNaturePatrimoine> naturesAutorisees = UtilisateurAffectationNaturePatrimoineService.GetUtilisateurAffectationsNaturePatrimoine(iduser).ToList();
            Context.Initialize();
            List<Data.Models.Patrimoine.Patrimoine> result = new List<Data.Models.Patrimoine.Patrimoine>();
            // Both lists are filtered with the same user assignments before being merged into one
            // result, equipment first and sites second.
            ProcessPatrimoines(patrimoinesEquipement, collectivitesAutorisees, typesAutorises, naturesAutorisees);
            ProcessPatrimoines(patrimoinesSite, collectivitesAutorisees, typesAutorises, naturesAutorisees);
            result.AddRange(patrimoinesEquipement);
            result.AddRange(patrimoinesSite);
            Context.Initialize(shared: true);
            return result;
        }

        /// <summary>
        /// Defaulting to null for the three assignment lists makes SetPermissions skip the matching
        /// check, as GetElementsDeclaratifsActifsList does for types and natures.
        /// </summary>
        private void ProcessPatrimoines<T>(List<T> patrimoines, IEnumerable<UtilisateurAffectationTiers> collectivitesAutorisees = null, IEnumerable<UtilisateurAffectationTypePatrimoine> typesPatAuthorises = null, IEnumerable<UtilisateurAffectationNaturePatrimoine> naturesPatAuthorisees = null) where T : Data.Models.Patrimoine.Patrimoine
        {
            foreach (T patrimoine in patrimoines)
            {
                // The current collectivité is the first role with a TiersId, RoleId.Collectivite
                // and either no end date or an end date later than now. A role that ended
                // yesterday is ignored, and if no role qualifies the value is null, which counts
                // as "no collectivité" in SetPermissions.
                BonsRoleTiers bonsRoleTiers = patrimoine.BonsRoleTiers.FirstOrDefault((BonsRoleTiers x) => x.TiersId.HasValue && x.RoleId == RoleId.Collectivite && (!x.DateDeFin.HasValue || x.DateDeFin > DateTime.Now));
                SetPermissions(patrimoine, bonsRoleTiers, collectivitesAutorisees, typesPatAuthorises, naturesPatAuthorisees);
                // Once an item is denied, its loaded characteristics are removed so that none are
                // returned with it.
                if (patrimoine is Data.Models.Patrimoine.Equipement && !patrimoine.Autorise)
                {
                    (patrimoine as Data.Models.Patrimoine.Equipement).Caracteristiques.Clear();
                }
                else if (patrimoine is ElementDeclaratifPatrimoine && !patrimoine.Autorise)
                {
                    (patrimoine as ElementDeclaratifPatrimoine).Caracteristiques.Clear();
                }
            }
        }

        /// <summary>
        /// The item is checked in three stages: collectivité, type, then nature. A stage runs only
        /// while Autorise is still true and its list is non-null and non-empty. A failed stage sets
        /// both Autorise and Affiche to false, which also skips every later stage.
        /// </summary>
        private void SetPermissions<T>(T patrimoine, BonsRoleTiers bonsRoleTiers, IEnumerable<UtilisateurAffectationTiers> collectivitesAutorisees, IEnumerable<UtilisateurAffectationTypePatrimoine> typesPatAuthorises, IEnumerable<UtilisateurAffectationNaturePatrimoine> naturesPatAuthorisees) where T : Data.Models.Patrimoine.Patrimoine
        {
            if (patrimoine.Autorise && collectivitesAutorisees != null && collectivitesAutorisees.Count() > 0)
            {
                if (bonsRoleTiers != null)
                {
                    UtilisateurAffectationTiers collectviteAutorisee = collectivitesAutorisees.FirstOrDefault((UtilisateurAffectationTiers c) => c.TiersId == bonsRoleTiers.TiersId.Value);
                    if (collectviteAutorisee == null)
                    {
                        patrimoine.Autorise = (patrimoine.Affiche = false);
                    }
                }
                else
                {
                    patrimoine.Autorise = (patrimoine.Affiche = false);
                }
            }
            if (patrimoine.Autorise && typesPatAuthorises != null && typesPatAuthorises.Count() > 0)
            {
                // The item is denied when none of the user's type rules names its TypePatrimoine.
                if (typesPatAuthorises.Where((UtilisateurAffectationTypePatrimoine tp) => tp.TypePatrimoine == patrimoine.TypePatrimoine).Any())
                {
                    // A rule for the item's type matches when it is SansCollectivite and the item
                    // has no current collectivité. It also matches when it is not SansCollectivite
                    // and either has no CollectiviteId or has one equal to the item's tiers. For
                    // example, a rule with CollectiviteId 7 allows an item held by tiers 7 but
                    // denies one held by tiers 9 or by no tiers.
                    if (!typesPatAuthorises.Where((UtilisateurAffectationTypePatrimoine tp) => tp.TypePatrimoine == patrimoine.TypePatrimoine && ((tp.SansCollectivite && bonsRoleTiers == null) || (!tp.SansCollectivite && (!tp.CollectiviteId.HasValue || (bonsRoleTiers != null && bonsRoleTiers.TiersId == tp.CollectiviteId))))).Any())
                    {
                        patrimoine.Autorise = (patrimoine.Affiche = false);
                    }
                }
                else
                {
                    patrimoine.Autorise = (patrimoine.Affiche = false);
                }
            }
            if (patrimoine.Autorise && naturesPatAuthorisees != null && naturesPatAuthorisees.Count() > 0)
            {
                // When nature restrictions exist, an item without a NaturePatrimoineId is always
                // denied.
                if (!patrimoine.NaturePatrimoineId.HasValue)
                {
                    patrimoine.Autorise = (patrimoine.Affiche = false);
                    return;
                }
                if (naturesPatAuthorisees.Where((UtilisateurAffectationNaturePatrimoine tp) => tp.NaturePatrimoineId == patrimoine.NaturePatrimoineId).Any())
                {
                    // Uses the same SansCollectivite and CollectiviteId matching as the type
                    // check; a match returns with the item still authorised.
                    if (naturesPatAuthorisees.Where((UtilisateurAffectationNaturePatrimoine tp) => tp.NaturePatrimoineId == patrimoine.NaturePatrimoineId && ((tp.SansCollectivite && bonsRoleTiers == null) || (!tp.SansCollectivite && (!tp.CollectiviteId.HasValue || (bonsRoleTiers != null && bonsRoleTiers.TiersId == tp.CollectiviteId))))).Any())
                    {
                        return;
                    }
                    patrimoine.Autorise = (patrimoine.Affiche = false);
                }
                else
                {
                    patrimoine.Autorise = (patrimoine.Affiche = false);
                }
            }
        }

        /// <summary>
        /// Unlike the equipment list, this method excludes no ids through raw SQL and filters by
        /// collectivité only.
        /// </summary>
        private IEnumerable<Data.Models.Patrimoine.Patrimoine> GetElementsDeclaratifsActifsList()
        {
            Context.Initialize();
            var caracteristiquesInclude = this.Set<ElementDeclaratifPatrimoine>().Include((ElementDeclaratifPatrimoine x) => x.NaturePatrimoine).Include((ElementDeclaratifPatrimoine x) => x.BonsRoleTiers).Include((ElementDeclaratifPatrimoine x) => x.Affectations)
                .Include(string.Join(".", "Caracteristiques", "Caracteristique"))
                .Include(string.Join(".", "Caracteristiques", "ElementDeclaratifValeurCaracteristiqueListes", "ElementDeclaratifPatrimoineValeurCaracteristique"));
            if (!Context.IsOracle() || Context.IsOracle12())
            {
                caracteristiquesInclude = caracteristiquesInclude.Include(string.Join(".", "Caracteristiques", "ElementDeclaratifReleveCaracteristiques", "ValeurCaracteristiqueReleve", "ValeurCaracteristiqueListeReleves"));
            }
            List<ElementDeclaratifPatrimoine> patrimoinesElementsDeclaratifs = caracteristiquesInclude.Where((ElementDeclaratifPatrimoine x) => !x.Archivage).AsNoTracking().ToList();
            int iduser = UtilisateursService.GetConnectedUserId();
            List<UtilisateurAffectationTiers> collectivitesAutorisees = UtilisateurAffectationTiersService.GetUtilisateurAffectationsTiers(RoleId.Collectivite, iduser).ToList();
            Context.Initialize();
            List<Data.Models.Patrimoine.Patrimoine> result = new List<Data.Models.Patrimoine.Patrimoine>();
            // Passing null for types and natures leaves the type and nature stages of
            // SetPermissions skipped, so only the collectivité check applies.
            ProcessPatrimoines(patrimoinesElementsDeclaratifs, collectivitesAutorisees, null, null);
            result.AddRange(patrimoinesElementsDeclaratifs);
            Context.Initialize(shared: true);
            return result;
        }
    }
}
