/*
 * Declares affectation-based access rights: a HasAffectation test and a listing of
 * UtilisateurAffectation rows for a type and an optional user. The three GetAuthorizedQuery
 * overloads take the row's nullable affectation id as an expression tree, which a LINQ provider
 * can read. One overload filters a query it is given. One builds its query from a date through a
 * plain Func. The third is generic over a UtilisateurAffectationBase subtype.
 */
using Dalrozo.Data.Models.Configuration;
using Dalrozo.Data.Models.Patrimoine;
using System;
using System.Linq;
using System.Linq.Expressions;

namespace Dalrozo.Data.Services.Configuration
{
    public interface IDroitsRestrictifsService : IServiceBase<UtilisateurAffectation>
    {
        bool HasAffectation(AffectationType affectationType, int? utilisateurId);
        IQueryable<UtilisateurAffectation> GetAffectations(AffectationType affectationType, int? utilisateurId = null, DateTime? upsizeTs = null);

        IQueryable<T> GetAuthorizedQuery<T>(AffectationType affectationType, IQueryable<T> query,
            Expression<Func<T, int?>> getAffectationId, int? utilisateurId = null);
        IQueryable<T> GetAuthorizedQuery<T>(AffectationType affectationType, DateTime? date, Func<DateTime?, IQueryable<T>> queryFunc, Expression<Func<T, int?>> getAffectationId);
        IQueryable<T> GetAuthorizedQuery<T, TUtilisateurAffectation>(IQueryable<T> query, Expression<Func<T, int?>> getAffectationId, int? utilisateurId = null) where TUtilisateurAffectation : UtilisateurAffectationBase;
    }
}
