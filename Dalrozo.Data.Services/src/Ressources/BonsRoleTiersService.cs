/*
 * Queries BonsRoleTiers records in two ways. One method checks whether a role/tiers pair has a
 * record that is active right now and also satisfies a caller-supplied predicate. The other
 * composes a deferred, untracked query from optional patrimoine criteria, where each supplied
 * criterion adds a join that narrows the results further.
 */
using System;
using System.Linq;
using System.Linq.Expressions;
using Dalrozo.Data.Models.Patrimoine;
using Dalrozo.Data.Models.Ressources;

namespace Dalrozo.Data.Services.Ressources
{
    public class BonsRoleTiersService : Service<BonsRoleTiers>, IBonsRoleTiersService
    {
        #region Constructor

        public BonsRoleTiersService(IDbContext dbContext) : base(dbContext)
        {
        }

        #endregion Constructor

        #region Public Methods

        public bool Any(RoleId roleId, int tiersId, Expression<Func<BonsRoleTiers, bool>> predicate)
        {
            // The caller's predicate is applied first and ANDed with the activity test: start date
            // not after now, and end date either null (open-ended) or not before now. Example:
            // started yesterday with no end date gives a match; ended yesterday gives none.
            return Set().Where(predicate).Any(brt => brt.RoleId == roleId
                && brt.TiersId == tiersId
                && brt.DateDeDebut <= DateTime.Now
                && (brt.DateDeFin == null || brt.DateDeFin >= DateTime.Now));
        }

        public IQueryable<BonsRoleTiers> GetByCriteres(int? patrimoineId, string numeroPatrimoine1, string numeroPatrimoine2, string codeSIG)
        {
            // Change detection is switched off while the query is composed and switched back on
            // before returning.
            Context.AutoDetectChangesEnabled = false;
            // The cast to DateTime? selects the nullable-date overload of Queries, which returns
            // the starting set.
            IQueryable<BonsRoleTiers> query = Queries((DateTime?)null);

            if (patrimoineId.HasValue)
            {
                query = query.Where(pc => pc.PatrimoineId == patrimoineId.Value);
            }

            // A null or empty criterion skips its filter. The comparison upper-cases both sides,
            // so it ignores case. Joining on the nullable PatrimoineId drops records without a
            // patrimoine, and a patrimoine whose number is null never matches.
            if (!string.IsNullOrEmpty(numeroPatrimoine1))
            {
                query = from pat in Set<Models.Patrimoine.Patrimoine>()
                        join evc in query on (int?)pat.Id equals evc.PatrimoineId
                        where pat.NumeroPatrimoine1 != null && pat.NumeroPatrimoine1.ToUpper() == numeroPatrimoine1.ToUpper()
                        select evc;
            }

            if (!string.IsNullOrEmpty(numeroPatrimoine2))
            {
                query = from pat in Set<Models.Patrimoine.Patrimoine>()
                        join evc in query on (int?)pat.Id equals evc.PatrimoineId
                        where pat.NumeroPatrimoine2 != null && pat.NumeroPatrimoine2.ToUpper() == numeroPatrimoine2.ToUpper()
                        select evc;
            }

            if (!string.IsNullOrEmpty(codeSIG))
            {
                // The characteristic id checked depends on the equipment subtype: 107 for
                // Batiment, 203 for EspaceVert, 304 for Voirie. Other subtypes never match, and
                // the text comparison ignores case.
                query = from pa in Set<PatrimoineEquipement>()
                        join evc in query on (int?)pa.Id equals evc.PatrimoineId
                        where (pa is Models.Patrimoine.Batiment && pa.Caracteristiques.FirstOrDefault(pct => pct.CaracteristiqueId == 107 && !string.IsNullOrEmpty(pct.ValeurTexte) && pct.ValeurTexte.ToUpper() == codeSIG.ToUpper()) != null)
                            || (pa is Models.Patrimoine.EspaceVert && pa.Caracteristiques.FirstOrDefault(pct => pct.CaracteristiqueId == 203 && !string.IsNullOrEmpty(pct.ValeurTexte) && pct.ValeurTexte.ToUpper() == codeSIG.ToUpper()) != null)
                            || (pa is Models.Patrimoine.Voirie && pa.Caracteristiques.FirstOrDefault(pct => pct.CaracteristiqueId == 304 && !string.IsNullOrEmpty(pct.ValeurTexte) && pct.ValeurTexte.ToUpper() == codeSIG.ToUpper()) != null)
                        select evc;
            }

            Context.AutoDetectChangesEnabled = true;
            return Extensions.AsNoTracking(query);
        }

        #endregion Public Methods
    }
}
