/*
 * Reads a user's type-patrimoine assignment rows, using the connected user when no id is given,
 * can keep only rows stamped after a date, and tells whether any exist.
 */
#region Usings
using Dalrozo.Data.Models.Configuration;
using System.Linq;
using System;
using System.Linq.Expressions;
#endregion

namespace Dalrozo.Data.Services.Configuration
{
    public class UtilisateurAffectationTypePatrimoineService : ServiceBase<UtilisateurAffectationTypePatrimoine>, IUtilisateurAffectationTypePatrimoineService
    {
        #region Properties
        private IUtilisateursService UtilisateursService { get; set; }
        #endregion

        #region Constructors
        public UtilisateurAffectationTypePatrimoineService(IDbContext dbContext, IUtilisateursService utilisateursService) : base(dbContext)
        {
            this.UtilisateursService = utilisateursService;
        }
        #endregion

        public IQueryable<UtilisateurAffectationTypePatrimoine> GetUtilisateurAffectationsTypePatrimoine(int? utilisateurId, DateTime? upsizeTs = null)
        {
            if (!utilisateurId.HasValue) utilisateurId = this.UtilisateursService.GetConnectedUserId();

            // A null upsizeTs keeps all of the user's rows; otherwise only rows whose TimeStamp is
            // later than it are kept.
            return Set().Where(uatp => uatp.UtilisateurId == utilisateurId && (upsizeTs == null || uatp.TimeStamp > upsizeTs));
        }

        public bool HasAffectation(int? utilisateurId)
        {
            // The public check ignores timestamps, so it answers whether the user has any
            // assignment at all.
            return HasAffectation(utilisateurId, null);
        }

        private bool HasAffectation(int? utilisateurId, DateTime? upsizeTs = null)
        {
            return GetUtilisateurAffectationsTypePatrimoine(utilisateurId, upsizeTs).Any();
        }
    }
}
