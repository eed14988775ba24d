/*
 * Builds a deferred, untracked query of PatrimoineClassification rows, where each supplied
 * criterion adds one more Where clause, so a row must match every criterion given. The number
 * criteria are checked against the linked Patrimoine and ignore letter case, and a null or empty
 * string criterion adds no filter. The SIG code criterion keeps a row when its Patrimoine is a
 * Batiment, EspaceVert or Voirie that has a characteristic with that subtype's fixed id and a text
 * value equal to the code, ignoring case.
 */
using Dalrozo.Data.Models.Patrimoine;
using System;
using System.Linq;
using System.Linq.Expressions;

namespace Dalrozo.Data.Services.Patrimoine
{
    public class PatrimoineClassificationService : Service<PatrimoineClassification>, IPatrimoineClassificationService
    {
        public PatrimoineClassificationService(IDbContext dbContext) : base(dbContext)
        {
        }

        public IQueryable<PatrimoineClassification> GetByCriteres(int? patrimoineId, string numeroPatrimoine1, string numeroPatrimoine2, string codeSIG)
        {
            Context.AutoDetectChangesEnabled = false;
            var query = Queries().AsNoTracking();

            if (patrimoineId != null)
                query = query.Where(pc => pc.PatrimoineId == patrimoineId);
            if (!string.IsNullOrEmpty(numeroPatrimoine1))
                query = query.Where(pc => pc.Patrimoine.NumeroPatrimoine1 != null &&
                                          pc.Patrimoine.NumeroPatrimoine1.ToUpper() == numeroPatrimoine1.ToUpper());
            if (!string.IsNullOrEmpty(numeroPatrimoine2))
                query = query.Where(pc => pc.Patrimoine.NumeroPatrimoine2 != null &&
                                          pc.Patrimoine.NumeroPatrimoine2.ToUpper() == numeroPatrimoine2.ToUpper());

            if (!string.IsNullOrEmpty(codeSIG))
            {
                // Each subtype is checked only against its own characteristic id (107, 203 or
                // 304), and a Patrimoine of any other type never matches. A characteristic with
                // the right id but an empty text value does not count.
                query = query.Where(pc => pc.Patrimoine is Models.Patrimoine.Batiment &&
                                          (pc.Patrimoine as PatrimoineEquipement).Caracteristiques.FirstOrDefault(pct =>
                                              pct.CaracteristiqueId == 107 &&
                                              !string.IsNullOrEmpty(pct.ValeurTexte) && pct.ValeurTexte.ToUpper() == codeSIG.ToUpper()) != null
                
                                          || pc.Patrimoine is Models.Patrimoine.EspaceVert &&
                                          (pc.Patrimoine as PatrimoineEquipement).Caracteristiques.FirstOrDefault(pct =>
                                              pct.CaracteristiqueId == 203 &&
                                              !string.IsNullOrEmpty(pct.ValeurTexte) && pct.ValeurTexte.ToUpper() == codeSIG.ToUpper()) != null

                                              || pc.Patrimoine is Models.Patrimoine.Voirie &&
                                              (pc.Patrimoine as PatrimoineEquipement).Caracteristiques.FirstOrDefault(pct =>
                                                  pct.CaracteristiqueId == 304 &&
                                                  !string.IsNullOrEmpty(pct.ValeurTexte) && pct.ValeurTexte.ToUpper() == codeSIG.ToUpper()) != null            
                                          );
            }

            // Change detection is switched back on before returning, and the query itself runs
            // only when the caller enumerates it.
            Context.AutoDetectChangesEnabled = true;
            return query;
        }
    }
}
