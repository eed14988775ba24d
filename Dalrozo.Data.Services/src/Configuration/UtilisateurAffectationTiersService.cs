/*
 * Restricts entity queries to the tiers a user is assigned to under one role, following the same
 * pattern as the patrimoine-list service but with RoleId and a nullable tiers id. Assignment rows
 * are filtered by user, role and, optionally, a change timestamp, and a null user id is replaced
 * by the connected user's id. If the user has no assignment for the role, the query passes through
 * unfiltered. Otherwise it is joined to the assigned TiersId values.
 */
using System;
using System.Linq;
using System.Linq.Expressions;
using Dalrozo.Data.Models;
using Dalrozo.Data.Models.Configuration;
using Dalrozo.Data.Models.Ressources;
using Dalrozo.Data.Services.Configuration;

namespace Dalrozo.Data.Services.Configuration
{
    public class UtilisateurAffectationTiersService : ServiceBase<UtilisateurAffectationTiers>, IUtilisateurAffectationTiersService
    {
        public UtilisateurAffectationTiersService(IDbContext dbContext, IUtilisateursService utilisateursService)
            : base(dbContext)
        {
            UtilisateursService = utilisateursService;
        }

        private IUtilisateursService UtilisateursService { get; set; }
        
        public IQueryable<UtilisateurAffectationTiers> GetUtilisateurAffectationsTiers(RoleId role, int? utilisateurId, DateTime? upsizeTs = null)
        {
            if (utilisateurId == null)
                utilisateurId = UtilisateursService.GetConnectedUserId();

            // A null upsizeTs disables the timestamp filter; a value keeps only rows with a
            // strictly later TimeStamp.
            return Set().Where(uat => uat.UtilisateurId == utilisateurId && uat.RoleId == role && (upsizeTs == null || uat.TimeStamp > upsizeTs));
        }

        public bool HasAffectation(RoleId role, int? utilisateurId)
        {
            return HasAffectation(role, utilisateurId, null);
        }

        private bool HasAffectation(RoleId role, int? utilisateurId, DateTime? upsizeTs = null)
        {
            return GetUtilisateurAffectationsTiers(role, utilisateurId, upsizeTs).Any();
        }

        public IQueryable<T> GetAuthorizedQuery<T>(RoleId role, IQueryable<T> query, Expression<Func<T, int?>> getTiersId, int? utilisateurId = null)
        {
            var utilisateurId2 = utilisateurId ?? UtilisateursService.GetConnectedUserId();

            return GetAuthorizedQuery(utilisateurId2, role, HasAffectation(role, utilisateurId2), query, getTiersId);
        }

        private IQueryable<T> GetAuthorizedQuery<T>(int utilisateurId, RoleId role, bool hasAffectation, IQueryable<T> query, Expression<Func<T, int?>> getTiersId)
        {
            // Joining on getTiersId keeps only entities whose tiers id equals an assigned TiersId,
            // once per matching assignment row.
            return !hasAffectation
                       ? query
                       : query.Join(Set().Where(uat => uat.UtilisateurId == utilisateurId && uat.RoleId == role),
                                    getTiersId, uat => uat.TiersId, (e, uat) => e);
        }


        public IQueryable<T> GetAuthorizedQuery<T>(RoleId role, DateTime? date, Func<DateTime?, IQueryable<T>> queryFunc, Expression<Func<T, int?>> getTiersId)
        {
            var utilisateurId = UtilisateursService.GetConnectedUserId();
            var hasAffectation = HasAffectation(role, utilisateurId, date);
            // When date is given but no assignment changed after it, the date-limited query is
            // built and the flag is recomputed over all assignments. Filtering then still depends
            // on whether any assignment exists at all.
            var query = (!date.HasValue || hasAffectation) ? queryFunc(null) : queryFunc(date);
            if (!hasAffectation && date != null)
                hasAffectation = HasAffectation(role, utilisateurId);
                   
            return GetAuthorizedQuery(utilisateurId, role, hasAffectation, query, getTiersId);
        }
    }
}
