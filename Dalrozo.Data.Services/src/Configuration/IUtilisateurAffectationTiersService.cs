/*
 * Declares restriction by third party for a RoleId and an optional user. It has a HasAffectation
 * test and a listing of affectations. The GetAuthorizedQuery overloads take a query or a
 * date-to-query Func, with a selector of the row's nullable tiers id.
 */
using System;
using System.Linq;
using System.Linq.Expressions;
using Dalrozo.Data.Models.Configuration;
using Dalrozo.Data.Models.Ressources;

namespace Dalrozo.Data.Services.Configuration
{
    public interface IUtilisateurAffectationTiersService : IServiceBase<UtilisateurAffectationTiers>
    {
        bool HasAffectation(RoleId role, int? utilisateurId = null);
        IQueryable<UtilisateurAffectationTiers> GetUtilisateurAffectationsTiers(RoleId role, int? utilisateurId = null, DateTime? upsizeTs = null);
        IQueryable<T> GetAuthorizedQuery<T>(RoleId role, IQueryable<T> query, Expression<Func<T, int?>> getTiersId, int? utilisateurId = null);
        IQueryable<T> GetAuthorizedQuery<T>(RoleId role, DateTime? date, Func<DateTime?, IQueryable<T>> queryFunc, Expression<Func<T, int?>> getTiersId);
    }
}
