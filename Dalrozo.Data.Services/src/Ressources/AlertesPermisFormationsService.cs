/*
 * Lists a user's permit and training alerts that are due or overdue. GetAlertesPermis and
 * GetAlertesFormations each pass a category type, an optional "obtained" flag and a matching
 * end-of-validity function to GetAlertesPermisFormation. That method yields each alert whose end
 * date, less the alert's anticipation days, is not after today. GetOrderedQuery then sorts the
 * results. Category default values are cached per instance in DefaultValues. Because the listing
 * is an iterator, the cache reset and the database query run only when the returned query is
 * enumerated.
 */
using Dalrozo.Data.Models.Commun;
using Dalrozo.Data.Models.Configuration;
using Dalrozo.Data.Models.Patrimoine;
using Dalrozo.Data.Models.Ressources;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Dalrozo.Data.Services.Ressources
{
    public class AlertesPermisFormationsService : Service, IAlertesPermisFormationsService
    {
        public AlertesPermisFormationsService(IDbContext dbContext, ITiersCategorieCaracteristiqueService tiersCategorieCaracteristiqueService) : base(dbContext)
        {
            TiersCategorieCaracteristiqueService = tiersCategorieCaracteristiqueService;
        }

        private ITiersCategorieCaracteristiqueService TiersCategorieCaracteristiqueService { get; set; }

        /// <summary>
        /// Holds the boxed value for each key, including default(T) when no row exists, so a
        /// missing default is not queried again.
        /// </summary>
        private Dictionary<DefaultValueKey, object> DefaultValues { get; set; } = new Dictionary<DefaultValueKey, object>();

        /// <summary>
        /// Looks up the default once per model and category, then serves it from DefaultValues. The
        /// key ignores T, so one key should always be read with the same T.
        /// </summary>
        private T GetDefaultValue<T>(TiersCategorieCaracteristique tcc, ModeleCaracteristiqueEnum mc)
        {
            var defaultValueKey = new DefaultValueKey { ModeleCaracteristique = mc, CategorieId = tcc.CategorieCaracteristiqueId };
            if (!DefaultValues.TryGetValue(defaultValueKey, out var value))
            {
                // Takes the first default whose characteristic has this category and model. No
                // ordering is applied, so the choice among several matches is up to the database.
                var caracteristiqueValeurDefaut = Set<CaracteristiqueValeurDefaut>().Where(cvd => cvd.Caracteristique.CategorieId == defaultValueKey.CategorieId && cvd.Caracteristique.ModeleCaracteristiqueId == (int)defaultValueKey.ModeleCaracteristique).FirstOrDefault();
                // With no row, this gives null for int? and false for bool.
                value = caracteristiqueValeurDefaut != null ? caracteristiqueValeurDefaut.GetValue<T>() : default(T);
                DefaultValues.Add(defaultValueKey, value);
            }
            return (T)value;
        }

        public DateTime? GetDateDeFinDeValiditePermis(TiersCategorieCaracteristique tcc)
        {
            var dateObtention = TiersCategorieCaracteristiqueService.GetCaracteristiqueValue<DateTime?>(tcc, ModeleCaracteristiqueEnum.AlertePermisDateObtention);
            var odValiditePermis = GetDefaultValue<int?>(tcc, ModeleCaracteristiqueEnum.CategorieCatPermisOd_ValiditeEnMois);
            if (dateObtention.HasValue && odValiditePermis.HasValue)
            {
                // The time of day is dropped first. AddMonths clamps to the end of the month, so
                // the 31st plus one month gives the 28th, 29th or 30th.
                return dateObtention.Value.Date.AddMonths(odValiditePermis.Value);
            }
            return null;
        }

        public DateTime? GetDateDeFinDeValiditeFormation(TiersCategorieCaracteristique tcc)
        {
            var dateDebut = TiersCategorieCaracteristiqueService.GetCaracteristiqueValue<DateTime?>(tcc, ModeleCaracteristiqueEnum.AlerteFormationSuivieLe);
            var odValiditeFormation = GetDefaultValue<int?>(tcc, ModeleCaracteristiqueEnum.CategorieCatFormOd_ValiditeEnMois);
            // This is null when either the follow-up date or the category's month count is
            // missing.
            DateTime? dateDefinSuivi = dateDebut.HasValue && odValiditeFormation.HasValue ? dateDebut.Value.Date.AddMonths(odValiditeFormation.Value) : null as DateTime?;
            var dateFormationObligatoirePrevue = TiersCategorieCaracteristiqueService.GetCaracteristiqueValue<DateTime?>(tcc, ModeleCaracteristiqueEnum.AlerteFormationObligatoireDateFinPrevue);
            var dateEffective = dateFormationObligatoirePrevue.HasValue ? dateFormationObligatoirePrevue.Value.Date : null as DateTime?;
            // Returns the earlier of the two dates. With a follow-up end on day 100 and a planned
            // end on day 80, 100 > 80 holds, so the planned date wins. A null planned date makes
            // the comparison false, so the follow-up end is returned.
            if (dateDefinSuivi.HasValue && !(dateDefinSuivi > dateEffective)) return dateDefinSuivi;
            return dateEffective;
        }
        public IQueryable<TiersCategorieCaracteristique> GetAlertesPermis(int utilisateurId)
        {
            // Permits are checked only when the category's "obtained" default is true.
            return GetOrderedQuery(GetAlertesPermisFormation(utilisateurId, CategorieCaracteristiqueTypeAutre.Permis, ModeleCaracteristiqueEnum.CategorieCatPermisOd_ObtenuO, GetDateDeFinDeValiditePermis));
        }

        public IQueryable<TiersCategorieCaracteristique> GetAlertesFormations(int utilisateurId)
        {
            // Passing no flag means every training alert goes on to the date check.
            return GetOrderedQuery(GetAlertesPermisFormation(utilisateurId, CategorieCaracteristiqueTypeAutre.Formation, null, GetDateDeFinDeValiditeFormation));
        }

        private IQueryable<TiersCategorieCaracteristique> GetOrderedQuery(IEnumerable<TiersCategorieCaracteristique> result)
        {
            // The source is an in-memory iterator, so this ordering runs in memory over the
            // navigation properties already loaded.
            return result.AsQueryable().OrderBy(tcc => tcc.Tiers.Nom).ThenBy(tcc => tcc.Tiers.Prenom).ThenBy(tcc => tcc.CategorieCaracteristique.Libelle);
        }
        private IEnumerable<TiersCategorieCaracteristique> GetAlertesPermisFormation(int utilisateurId, CategorieCaracteristiqueTypeAutre catCt, ModeleCaracteristiqueEnum? mcValidite, Func<TiersCategorieCaracteristique, DateTime?> getDateDeFinDeValidite)
        {
            // The cache is reset here, so default values are read fresh for each listing;
            // GetDefaultValue called before any listing uses the initial empty cache.
            DefaultValues = new Dictionary<DefaultValueKey, object>();
            // Keeps active alerts of this user on active tiers whose category has the requested
            // type, eagerly loading the category, characteristics and assignments.
            IQueryable<AlertePermisFormation> alertesPermisFormation = Set<AlertePermisFormation>().Include(a => a.TiersCategorieCaracteristique.CategorieCaracteristique).Include(a => a.TiersCategorieCaracteristique.Tiers.Caracteristiques.Select(tvc => tvc.Caracteristique)).Include(a => a.TiersCategorieCaracteristique.Tiers.Affectations.Select(ta => ta.TiersPere)).Where(a => a.Actif && a.UtilisateurId == utilisateurId && a.TiersCategorieCaracteristique.Tiers.Actif && a.TiersCategorieCaracteristique.CategorieCaracteristique.TypeAutre == catCt);
            // Only the date is kept, so all comparisons are made by whole days.
            var today = GetCurrentDateTime().Date;
            int nb = 0;
            int ok = 0;
            int alertNb = 0;
            foreach (AlertePermisFormation alertePermisFormation in alertesPermisFormation)
            {
                // A false or missing flag default skips the item without computing any date.
                if (mcValidite.HasValue && !GetDefaultValue<bool>(alertePermisFormation.TiersCategorieCaracteristique, mcValidite.Value))
                {
                    ++nb;
                }
                else
                {
                    var finDeValidite = getDateDeFinDeValidite(alertePermisFormation.TiersCategorieCaracteristique);
                    // A null end date makes both comparisons false, so the item is alerted. With
                    // the end 30 days away, 30 anticipation days gives today, which is not after
                    // today, so the item alerts; 10 days would leave it as ok.
                    if (finDeValidite > today && finDeValidite.Value.AddDays(-alertePermisFormation.NbJoursAnticipationAlerte) > today)
                    {
                        ++ok;
                    }
                    else
                    {
                        ++alertNb;
                        yield return alertePermisFormation.TiersCategorieCaracteristique;
                    }
                }
            }
        }
        /// <summary>
        /// Value equality lets separately built keys hit the same dictionary entry.
        /// </summary>
        private class DefaultValueKey : IEquatable<DefaultValueKey>
        {
            public ModeleCaracteristiqueEnum ModeleCaracteristique { get; set; }
            public int CategorieId { get; set; }

            bool IEquatable<DefaultValueKey>.Equals(DefaultValueKey other)
            {
                return other != null && other.ModeleCaracteristique == ModeleCaracteristique && other.CategorieId == CategorieId;
            }

            public override bool Equals(object obj)
            {
                return obj is DefaultValueKey other && ((IEquatable<DefaultValueKey>)this).Equals(other);
            }

            public override int GetHashCode()
            {
                // Keys that compare equal get equal hashes, as Dictionary requires.
                return ((int)ModeleCaracteristique * 397) ^ CategorieId;
            }
        }
    }
}
