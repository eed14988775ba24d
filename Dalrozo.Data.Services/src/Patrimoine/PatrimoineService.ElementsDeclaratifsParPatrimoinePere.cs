using System;
using System.Data.Entity;
using System.Linq;
using Dalrozo.Data.Models.Patrimoine;

namespace Dalrozo.Data.Services.Patrimoine
{
    /// <summary>
    /// Service de gestion de la table Patrimoine.Patrimoine.
    /// </summary>
    public partial class PatrimoineService : Service<Models.Patrimoine.Patrimoine>, IPatrimoineService
    {
        /// <summary>
        /// Retourne les éléments déclaratifs non archivés actuellement affectés au patrimoine père avec cet identifiant.
        /// </summary>
        public IQueryable<ElementDeclaratifPatrimoine> GetPatrimoineElementsDeclaratifsActifsByPatrimoinePereId(int patrimoinePereId)
        {
            Context.Initialize(aNewContext: false);
            // The query is materialised by ToList before the context is re-initialised, so the
            // result no longer depends on the context. An assignment counts when it has started
            // and its DateFin is null or not yet passed; both bounds are inclusive.
            IQueryable<ElementDeclaratifPatrimoine> query = Set<ElementDeclaratifPatrimoine>()
                .AsNoTracking()
                .Where(ed => !ed.Archivage)
                .Include(ed => ed.Affectations)
                .Include(e => e.BonsRoleTiers)
                .Where(pe => pe.Affectations.FirstOrDefault(paf => paf.PatrimoinePereId != null && paf.DateDebut <= DateTime.Now && (paf.DateFin == null || paf.DateFin >= DateTime.Now) && paf.PatrimoinePereId == patrimoinePereId) != null)
                .ToList()
                .AsQueryable();
            Context.Initialize(aNewContext: true);
            // Further LINQ on this result runs in memory, not in the database.
            return query;
        }
    }
}
