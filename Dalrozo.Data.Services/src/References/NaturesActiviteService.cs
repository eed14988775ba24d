/*
 * Lists activity natures for searching and marks each one as authorised or not for the connected
 * user. The overridden Queries loads the base records into memory and sets each Autorise flag.
 * GetByCriteres builds on that in-memory set, drops archived and request-only records, then
 * applies the optional parent, number and label filters.
 */
using Dalrozo.Data;
using Dalrozo.Data.Models.Configuration;
using Dalrozo.Data.Models.References;
using Dalrozo.Data.Services.Configuration;
using System;
using System.Linq;

namespace Dalrozo.Data.Services.References
{
    public class NaturesActiviteService : Service<NatureActivite>, INaturesActiviteService
    {
        public NaturesActiviteService(IDbContext dbContext, IUtilisateursService utilisateursService) : base(dbContext)
        {
            UtilisateursService = utilisateursService;
        }

        IUtilisateursService UtilisateursService { get; set; }


        public IQueryable<NatureActivite> GetByCriteres(int? natureActivitePereId, string numero, string libelleComplet)
        {
            Context.AutoDetectChangesEnabled = false;
            // Queries() returns an in-memory sequence, so this Where and the later ones filter
            // objects that are already loaded rather than extending a database query.
            IQueryable<NatureActivite> values = Queries().Where(na => !na.Archive && !na.RequestOnly);
            if (natureActivitePereId.HasValue)
            {
                values = values.Where(na => na.NatureDActivitePereId != null && na.NatureDActivitePereId == natureActivitePereId);
            }
            if (!string.IsNullOrEmpty(numero))
            {
                values = values.Where(na => na.Numero != null && na.Numero == numero);
            }
            if (!string.IsNullOrEmpty(libelleComplet))
            {
                // The emptiness check keeps ToUpper from running on a null label, and upper-casing
                // both sides makes the substring match ignore case.
                values = values.Where(na => !string.IsNullOrEmpty(na.LibelleComplet) && na.LibelleComplet.ToUpper().Contains(libelleComplet.ToUpper()));
            }
            Context.AutoDetectChangesEnabled = true;
            return values.AsNoTracking();
        }

        public override IQueryable<NatureActivite> Queries(DateTime? upsizeTs = null)
        {
            Utilisateur connectedUser = UtilisateursService.GetConnectedUser();
            var result = base.Queries(upsizeTs).ToList();
            var natureDActivites = Set<UtilisateurAffectationNatureActivite>().Where(x => x.UtilisateurId == connectedUser.Id).Select(x => x.Id).ToList();
            // ToList above ran the base query; the flags live on the materialized objects,
            // and the returned queryable is in-memory over them.
            foreach (var natureDActivite in result)
            {
                // A user with no assignment rows sees every record as authorised; if the selected
                // ids are {3, 7}, only records with Id 3 or 7 get true.
                natureDActivite.Autorise = natureDActivites.Count == 0 || natureDActivites.Contains(natureDActivite.Id);
            }
            return result.AsQueryable();
        }
    }
}
