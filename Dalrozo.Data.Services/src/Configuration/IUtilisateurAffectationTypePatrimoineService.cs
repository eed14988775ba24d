/*
 * Declares restriction by type of patrimoine, limited to listing a user's affectations and testing
 * HasAffectation; it has no query-filtering overload.
 */
using Dalrozo.Data.Models.Configuration;
using System;
using System.Linq;
using System.Linq.Expressions;

namespace Dalrozo.Data.Services.Configuration
{
    public interface IUtilisateurAffectationTypePatrimoineService : IServiceBase<UtilisateurAffectationTypePatrimoine>
    {
        IQueryable<UtilisateurAffectationTypePatrimoine> GetUtilisateurAffectationsTypePatrimoine(int? utilisateurId = null, DateTime? upsizeTs = null);

        bool HasAffectation(int? utilisateurId);
    }
}
