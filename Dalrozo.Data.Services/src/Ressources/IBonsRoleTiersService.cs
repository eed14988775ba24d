using Dalrozo.Data.Models;
using Dalrozo.Data.Models.Ressources;
using System;
using System.Linq;
using System.Linq.Expressions;

namespace Dalrozo.Data.Services.Ressources
{
    public partial interface IBonsRoleTiersService : IService<BonsRoleTiers>
    {
        /// <summary>
        /// Tests whether any BonsRoleTiers exists for this role and tiers that also satisfies the
        /// predicate. The predicate is an expression tree so that it can be translated by the query
        /// provider rather than run in memory.
        /// </summary>
        bool Any(RoleId roleId, int tiersId, Expression<Func<BonsRoleTiers, bool>> predicate);

        /// <summary>
        /// Retourne la liste des BonsRoleTiers dont l'identifiant de Patrimoine
        /// ou le numéro de patrimoine 1, ou le numéro de patrimoine 2, ou le code SIG correspondent
        /// à ce qui est passé en paramètres.
        /// </summary>
        /// <param name="patrimoineId"></param>
        /// <param name="numeroPatrimoine1"></param>
        /// <param name="numeroPatrimoine2"></param>
        /// <param name="codeSIG"></param>
        /// <returns></returns>
        IQueryable<BonsRoleTiers> GetByCriteres(int? patrimoineId, string numeroPatrimoine1, string numeroPatrimoine2, string codeSIG);
    }
}
