/*
 * Limits queries to the nature-patrimoine values assigned to a user, using the connected user when
 * no id is given. A user with no assignment rows is not limited. A user with any rows only sees
 * records whose nature id matches one of them. The date-based overload also checks for assignments
 * stamped after the date to decide which query to build.
 */
#region Usings
using Dalrozo.Data.Models.Configuration;
using System.Linq;
using System;
using System.Linq.Expressions;
#endregion

namespace Dalrozo.Data.Services.Configuration
{
    public class UtilisateurAffectationNaturePatrimoineService : ServiceBase<UtilisateurAffectationNaturePatrimoine>, IUtilisateurAffectationNaturePatrimoineService
    {
        #region Properties
        private IUtilisateursService UtilisateursService { get; set; }
        #endregion

        #region Constructors
        public UtilisateurAffectationNaturePatrimoineService(IDbContext dbContext, IUtilisateursService utilisateursService) : base(dbContext)
        {
            this.UtilisateursService = utilisateursService;
        }
        #endregion

        public IQueryable<UtilisateurAffectationNaturePatrimoine> GetUtilisateurAffectationsNaturePatrimoine(int? utilisateurId, DateTime? upsizeTs = null)
        {
            if (!utilisateurId.HasValue) utilisateurId = this.UtilisateursService.GetConnectedUserId();

            // A null upsizeTs keeps all of the user's rows; otherwise only rows whose TimeStamp is
            // later than it are kept.
            return Set().Where(uanp => uanp.UtilisateurId == utilisateurId && (upsizeTs == null || uanp.TimeStamp > upsizeTs));
        }

        public bool HasAffectation(int? utilisateurId)
        {
            return HasAffectation(utilisateurId, null);
        }

        private bool HasAffectation(int? utilisateurId, DateTime? upsizeTs = null)
        {
            return GetUtilisateurAffectationsNaturePatrimoine(utilisateurId, upsizeTs).Any();
        }

        public IQueryable<T> GetAuthorizedQuery<T>(IQueryable<T> query, Expression<Func<T, int>> getNaturePatrimoine, int? utilisateurId = null)
        {
            int id = utilisateurId ?? this.UtilisateursService.GetConnectedUserId();
            bool hasAffectation = HasAffectation(id);
            return GetAuthorizedQuery(id, hasAffectation, query, getNaturePatrimoine);
        }

        private IQueryable<T> GetAuthorizedQuery<T>(int utilisateurId, bool hasAffectation, IQueryable<T> query, Expression<Func<T, int>> getNaturePatrimoine)
        {
            if (hasAffectation)
                return query.Join(Set().Where(uatp => uatp.UtilisateurId == utilisateurId), getNaturePatrimoine, uatp => uatp.NaturePatrimoineId, (e, uat) => e);
            else
                return query;
        }

        public IQueryable<T> GetAuthorizedQuery<T>(DateTime? date, Func<DateTime?, IQueryable<T>> queryFunc, Expression<Func<T, int>> getNaturePatrimoine)
        {
            int id = this.UtilisateursService.GetConnectedUserId();
            bool hasAffectation = HasAffectation(id, date);
            // queryFunc gets null when no date is given or when assignments changed after the
            // date; otherwise it gets the date.
            IQueryable<T> query = (date == null || hasAffectation) ? queryFunc(null) : queryFunc(date);
            // When no assignment changed after the date, the check is done again without a date,
            // so older assignments still filter the result.
            if(!hasAffectation && date != null)
                hasAffectation = HasAffectation(id);
            return GetAuthorizedQuery(id, hasAffectation, query, getNaturePatrimoine);
        }
    }
}
