/*
 * Declares restriction by nature of patrimoine for an optional user, with no type key. It has a
 * listing of affectations, a HasAffectation test, and GetAuthorizedQuery overloads that select a
 * non-nullable nature id from each row.
 */
using Dalrozo.Data.Models.Configuration;
using System;
using System.Linq;
using System.Linq.Expressions;

namespace Dalrozo.Data.Services.Configuration
{
    public interface IUtilisateurAffectationNaturePatrimoineService : IServiceBase<UtilisateurAffectationNaturePatrimoine>
    {
        IQueryable<UtilisateurAffectationNaturePatrimoine> GetUtilisateurAffectationsNaturePatrimoine(int? utilisateurId = null, DateTime? upsizeTs = null);

        bool HasAffectation(int? utilisateurId);
        IQueryable<T> GetAuthorizedQuery<T>(IQueryable<T> query, Expression<Func<T, int>> getNaturePatrimoine, int? utilisateurId = null);
        IQueryable<T> GetAuthorizedQuery<T>(DateTime? date, Func<DateTime?, IQueryable<T>> queryFunc, Expression<Func<T, int>> getNaturePatrimoine);
    }
}
