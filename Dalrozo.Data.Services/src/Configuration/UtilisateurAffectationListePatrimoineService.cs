/*
 * Restricts entity queries to the patrimoine lists a user is assigned to for one list type.
 * Assignment rows are read from Set() by user, list type and, optionally, a change timestamp. A
 * null user id falls back to the connected user's id. The public GetAuthorizedQuery overloads work
 * out whether any assignment exists and pass that flag to the private overload. A user with no
 * assignment for the type gets the query unfiltered, and one with assignments gets only entities
 * of the assigned lists.
 */
using System;
using System.Linq;
using System.Linq.Expressions;
using Dalrozo.Data.Models;
using Dalrozo.Data.Models.Configuration;
using Dalrozo.Data.Models.Patrimoine;
using Dalrozo.Data.Models.Ressources;
using Dalrozo.Data.Services.Configuration;

namespace Dalrozo.Data.Services.Configuration
{
    public class UtilisateurAffectationListePatrimoineService : ServiceBase<UtilisateurAffectationListePatrimoine>,
        IUtilisateurAffectationListePatrimoineService
    {
        public UtilisateurAffectationListePatrimoineService(IDbContext dbContext, IUtilisateursService utilisateursService)
            : base(dbContext)
        {
            UtilisateursService = utilisateursService;
        }

        private IUtilisateursService UtilisateursService { get; set; }
        
        public IQueryable<UtilisateurAffectationListePatrimoine> GetUtilisateurAffectationsListePatrimoine(TypeListePatrimoine typeListe, int? utilisateurId, DateTime? upsizeTs = null)
        {
            if (utilisateurId == null)
                utilisateurId = UtilisateursService.GetConnectedUserId();

            // With upsizeTs null every row matches; otherwise only rows whose TimeStamp is
            // strictly later than upsizeTs are kept.
            return Set().Where(ualp => ualp.UtilisateurId == utilisateurId 
                                       && ualp.TypeListePatrimoine == typeListe
                                       && (upsizeTs == null || ualp.TimeStamp > upsizeTs));
        }

        public bool HasAffectation(TypeListePatrimoine typeListe, int? utilisateurId)
        {
            return HasAffectation(typeListe, utilisateurId, null);
        }

        private bool HasAffectation(TypeListePatrimoine typeListe, int? utilisateurId, DateTime? upsizeTs = null)
        {
            return GetUtilisateurAffectationsListePatrimoine(typeListe, utilisateurId, upsizeTs).Any();
        }

        public IQueryable<T> GetAuthorizedQuery<T>(TypeListePatrimoine typeListe, IQueryable<T> query, Expression<Func<T, int>> getListePatrimoineId, int? utilisateurId = null)
        {
            var utilisateurId2 = utilisateurId ?? UtilisateursService.GetConnectedUserId();

            return GetAuthorizedQuery(utilisateurId2, typeListe, HasAffectation(typeListe, utilisateurId2), query, getListePatrimoineId);
        }

        private IQueryable<T> GetAuthorizedQuery<T>(int utilisateurId, TypeListePatrimoine typeListe, bool hasAffectation, IQueryable<T> query, Expression<Func<T, int>> getListePatrimoineId)
        {
            // The join keeps entities whose list id, read by getListePatrimoineId, matches an
            // assigned ListePatrimoineId, and projects back to the entity; an entity matching
            // several assignment rows is returned once per row.
            return !hasAffectation
                       ? query
                       : query.Join(Set().Where(ualp => ualp.UtilisateurId == utilisateurId && ualp.TypeListePatrimoine == typeListe),
                                    getListePatrimoineId, ualp => ualp.ListePatrimoineId, (e, uat) => e);
        }


        public IQueryable<T> GetAuthorizedQuery<T>(TypeListePatrimoine typeListe, DateTime? date, Func<DateTime?, IQueryable<T>> queryFunc, Expression<Func<T, int>> getListePatrimoineId)
        {
            var utilisateurId = UtilisateursService.GetConnectedUserId();
            var hasAffectation = HasAffectation(typeListe, utilisateurId, date);
            // If assignments changed after date, the full query (queryFunc(null)) is built; the
            // date-limited query is used only when none changed. Example: date is set, there are
            // no newer rows but older ones exist, so queryFunc(date) is built, then the recheck
            // below sets the flag and the result is still joined.
            var query = (!date.HasValue || hasAffectation) ? queryFunc(null) : queryFunc(date);
            if (!hasAffectation && date != null)
                hasAffectation = HasAffectation(typeListe, utilisateurId);
                   
            return GetAuthorizedQuery(utilisateurId, typeListe, hasAffectation, query, getListePatrimoineId);
        }
    }
}
