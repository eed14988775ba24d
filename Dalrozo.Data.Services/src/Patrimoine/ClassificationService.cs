/*
 * Builds a classification search from optional criteria, adding each filter only when its argument
 * is supplied, and returns the result as an untracked query.
 */
using Dalrozo.Data.Models.Patrimoine;
using System.Data.Entity;
using System.Linq;

namespace Dalrozo.Data.Services.Patrimoine
{
    public class ClassificationService : Service<Classification>, IClassificationService
    {
        public ClassificationService(IDbContext dbContext) : base(dbContext)
        { }

        public IQueryable<Classification> GetByCriteres(int? classificationPereId, int? codePremiereClassification, int? codeTypePatrimoine, int? codeTypeClassification, string numero, string libelleComplet)
        {         
            // une occas pr faire de la perf
            Context.AutoDetectChangesEnabled = false;

            var query = Queries();

            if (classificationPereId.HasValue)
            {
                query = query.Where(c => c.ClassificationPereId != null && c.ClassificationPereId == classificationPereId);
            }

            if (codePremiereClassification.HasValue)
            {
                query = query.Where(c => c.PremiereClassificationId != null && c.PremiereClassificationId == codePremiereClassification);
            }

            if (codeTypePatrimoine.HasValue)
            {
                // Bitmask test: keeps rows whose mask holds every bit of the requested code, e.g.
                // mask 6 with code 2 gives 6 & 2 = 2 and is kept, while code 1 gives 0 and is
                // dropped.
                query = query.Where(c => (c.MasqTypePatrimoine & codeTypePatrimoine) == codeTypePatrimoine);
            }

            if (codeTypeClassification.HasValue)
            {
                // Same all-bits rule, applied to the classification type cast to int.
                query = query.Where(c => ((int)c.TypeClassification & codeTypeClassification) == codeTypeClassification);
            }

            if (!string.IsNullOrEmpty(numero))
            {
                query = query.Where(c => c.Numero != null && c.Numero == numero);
            }

            if (!string.IsNullOrEmpty(libelleComplet))
            {
                // The text filter runs in memory: every row matched so far is loaded with ToList,
                // then CompleteText is compared case-insensitively by uppercasing both sides, so
                // rows with empty text never match.
                query = query.ToList().AsQueryable().Where(c => !string.IsNullOrEmpty(c.CompleteText) && c.CompleteText.ToUpper().Contains(libelleComplet.ToUpper()));
            }

            // Detection is switched back on before returning; without the text filter, the query
            // is still deferred and runs later with detection on.
            Context.AutoDetectChangesEnabled = true;
            return query.AsNoTracking();
        }
    }
}
