/*
 * Filters ModeleCaracteristique queries by a case-insensitive Libelle substring and returns a
 * still-unexecuted IQueryable built on the base Queries.
 */
using System;
using System.Linq;
using Dalrozo.Data.Models.Commun;

namespace Dalrozo.Data.Services.Commun
{
    public class ModelesCaracteristiqueService : Service<ModeleCaracteristique>, IModelesCaracteristiqueService
    {
        public ModelesCaracteristiqueService(IDbContext dbContext)
            : base(dbContext)
        { }

        public IQueryable<ModeleCaracteristique> GetByLibelle(string libelle)
        {
            var retour = Queries();
            // Null or empty input keeps all rows; otherwise rows with empty Libelle drop out, and
            // "ab" matches "TABLE".
            if (!string.IsNullOrEmpty(libelle))
            {
                retour = retour.Where(mc => !string.IsNullOrEmpty(mc.Libelle) && mc.Libelle.ToUpper().Contains(libelle.ToUpper()));
            }
            return retour;
        }
    }
}
