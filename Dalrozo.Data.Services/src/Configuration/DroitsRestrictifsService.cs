/*
 * Filters queries by a user's assignment rows: if the user has any assignment of the relevant
 * kind, the query is joined to those assignments so only matching rows remain; if the user has
 * none, the query comes back unrestricted. A null user id falls back to the connected user from
 * the users service. When Context.IsPostgre() is true, data is loaded with ToList and wrapped
 * again with AsQueryable, so filters and joins there run in memory rather than being deferred to
 * the database.
 */
using Dalrozo.Data.Models.Configuration;
using System;
using System.Data.Entity;
using System.Linq;
using System.Linq.Expressions;

namespace Dalrozo.Data.Services.Configuration
{
    public class DroitsRestrictifsService : ServiceBase<UtilisateurAffectation>, IDroitsRestrictifsService
    {
        public DroitsRestrictifsService(IDbContext dbContext, IUtilisateursService utilisateursService)
            : base(dbContext)
        {
            UtilisateursService = utilisateursService;
        }

        private IUtilisateursService UtilisateursService { get; set; }

        /// <summary>
        /// Returns the user's untracked assignments of one type; a non-null upsizeTs keeps only
        /// rows whose TimeStamp is strictly later than it.
        /// </summary>
        public IQueryable<UtilisateurAffectation> GetAffectations(AffectationType affectationType, int? utilisateurId, DateTime? upsizeTs = null)
        {
            utilisateurId ??= UtilisateursService.GetConnectedUserId();

            if (Context.IsPostgre())
            {
                // The rows are already in memory here, so any operator the caller adds runs in
                // memory and not in the database.
                return Set().AsNoTracking()
                            .Where(ua => ua.UtilisateurId == utilisateurId && ua.AffectationType == (short)affectationType && (upsizeTs == null || (ua.TimeStamp > upsizeTs)))
                            .ToList()
                            .AsQueryable();
            }

            return Set().AsNoTracking()
                        .Where(ua => ua.UtilisateurId == utilisateurId && ua.AffectationType == (short)affectationType && (upsizeTs == null || (ua.TimeStamp > upsizeTs)));
        }

        // for other type of entities such as mobile.
        public IQueryable<TUtilisateurAffectation> GetAffectations<TUtilisateurAffectation>(int? utilisateurId, DateTime? upsizeTs = null) where TUtilisateurAffectation : UtilisateurAffectationBase
        {
            utilisateurId ??= UtilisateursService.GetConnectedUserId();

            if (Context.IsPostgre())
            {
                return Set<TUtilisateurAffectation>().AsNoTracking()
                            .Where(ua => ua.UtilisateurId == utilisateurId && (upsizeTs == null || (ua.TimeStamp > upsizeTs)))
                            .ToList()
                            .AsQueryable<TUtilisateurAffectation>();
            }

            return Set<TUtilisateurAffectation>().AsNoTracking()
                        .Where(ua => ua.UtilisateurId == utilisateurId && (upsizeTs == null || (ua.TimeStamp > upsizeTs)));
        }

        public bool HasAffectation(AffectationType affectationType, int? utilisateurId)
        {
            return HasAffectation(affectationType, utilisateurId, null);
        }

        /// <summary>
        /// True when at least one matching assignment exists; passing upsizeTs counts only
        /// assignments newer than that moment.
        /// </summary>
        private bool HasAffectation(AffectationType affectationType, int? utilisateurId, DateTime? upsizeTs = null)
        {
            return GetAffectations(affectationType, utilisateurId, upsizeTs).Any();
        }

        // for other type of entities such as mobile.
        private bool HasAffectation<TUtilisateurAffectation>(int? utilisateurId, DateTime? upsizeTs = null) where TUtilisateurAffectation : UtilisateurAffectationBase
        {
            return GetAffectations<TUtilisateurAffectation>(utilisateurId, upsizeTs).Any();
        }

        /// <summary>
        /// Restricts query to entities whose key from getAffectationId equals the AffectationId of
        /// one of the user's assignments of this type.
        /// </summary>
        public IQueryable<T> GetAuthorizedQuery<T>(AffectationType affectationType, IQueryable<T> query, Expression<Func<T, int?>> getAffectationId, int? utilisateurId = null)
        {
            var user = utilisateurId ?? UtilisateursService.GetConnectedUserId();

            return GetAuthorizedQuery(user, affectationType, HasAffectation(affectationType, user), query, getAffectationId);
        }

        /// <summary>
        /// hasAffectation decides between restricting by join and passing the query through
        /// unchanged.
        /// </summary>
        private IQueryable<T> GetAuthorizedQuery<T>(int utilisateurId, AffectationType affectationType, bool hasAffectation, IQueryable<T> query, Expression<Func<T, int?>> getAffectationId)
        {
            if (hasAffectation)
            {
                if (Context.IsPostgre())
                {
                    // Both the query and the assignments are loaded before joining. Join is an
                    // inner join yielding one result per matching pair, so two assignments with
                    // the same AffectationId return the entity twice, and entities matching none
                    // are dropped.
                    return query.ToList()
                                .AsQueryable()
                                .Join(Set().Where(ua => ua.UtilisateurId == utilisateurId && ua.AffectationType == (short)affectationType).ToList().AsQueryable(), // alternative to AsEnumerable() for LocalSqlWeb
                                      getAffectationId,
                                      ua => ua.AffectationId,
                                      (e, ua) => e)
                                .ToList()
                                .AsQueryable();
                }

                return query.Join(Set().Where(ua => ua.UtilisateurId == utilisateurId && ua.AffectationType == (short)affectationType),
                                  getAffectationId,
                                  ua => ua.AffectationId,
                                  (e, ua) => e);
            }

            // sends back an IQueryable<T> through a different route in Postgres
            if (Context.IsPostgre())
            {
                return query.ToList().AsQueryable();
            }

            return query;
        }

        /// <summary>
        /// Example: with a date given and every assignment older than it, the first check is false,
        /// so queryFunc(date) is used; the recheck then finds the older assignments and the
        /// date-limited query is still restricted.
        /// </summary>
        public IQueryable<T> GetAuthorizedQuery<T>(AffectationType affectationType, DateTime? date, Func<DateTime?, IQueryable<T>> queryFunc, Expression<Func<T, int?>> getAffectationId)
        {
            var utilisateurId = UtilisateursService.GetConnectedUserId();
            var hasAffectation = HasAffectation(affectationType, utilisateurId, date);
            // The full query, queryFunc(null), is used when no date is given or the user has
            // assignments newer than the date.
            var query = !date.HasValue || hasAffectation ? queryFunc(null) : queryFunc(date);

            // A false result with a date only means no newer assignments, so existence is checked
            // again without the date before deciding to skip the restriction.
            if (!hasAffectation && date.HasValue)
            {
                hasAffectation = HasAffectation(affectationType, utilisateurId);
            }

            return GetAuthorizedQuery(utilisateurId, affectationType, hasAffectation, query, getAffectationId);
        }

        /// <summary>
        /// Joins on the assignment's Id rather than AffectationId, and has no IsPostgre() branch,
        /// so the join stays deferred.
        /// </summary>
        public IQueryable<T> GetAuthorizedQuery<T, TUtilisateurAffectation>(IQueryable<T> query, Expression<Func<T, int?>> getAffectationId, int? utilisateurId = null) where TUtilisateurAffectation : UtilisateurAffectationBase
        {
            utilisateurId ??= UtilisateursService.GetConnectedUserId();

            if (HasAffectation<TUtilisateurAffectation>(utilisateurId))
            {
                return query.Join(Set<TUtilisateurAffectation>().Where(ua => ua.UtilisateurId == utilisateurId),
                                  getAffectationId,
                                  ua => ua.Id,
                                  (e, ua) => e);
            }

            return query;
        }
    }
}
