/*
 * Declares access restriction by patrimoine list for a TypeListePatrimoine and an optional user.
 * It has a HasAffectation test and a listing of affectations. The GetAuthorizedQuery overloads
 * take either a query or a date-to-query Func, plus a selector of the row's non-nullable list id.
 */
using Dalrozo.Data.Models.Configuration;
using Dalrozo.Data.Models.Patrimoine;
using System;
using System.Linq;
using System.Linq.Expressions;

namespace Dalrozo.Data.Services.Configuration
{
    public interface IUtilisateurAffectationListePatrimoineService : IServiceBase<UtilisateurAffectationListePatrimoine>
    {
        bool HasAffectation(TypeListePatrimoine typeListe, int? utilisateurId = null);
        IQueryable<UtilisateurAffectationListePatrimoine> GetUtilisateurAffectationsListePatrimoine(TypeListePatrimoine typeListe, int? utilisateurId = null, DateTime? upsizeTs = null);
        IQueryable<T> GetAuthorizedQuery<T>(TypeListePatrimoine typeListe, IQueryable<T> query, Expression<Func<T, int>> getListePatrimoineId, int? utilisateurId = null);
        IQueryable<T> GetAuthorizedQuery<T>(TypeListePatrimoine typeListe, DateTime? date, Func<DateTime?, IQueryable<T>> queryFunc, Expression<Func<T, int>> getListePatrimoineId);
    }
}
