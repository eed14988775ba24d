/*
 * Returns patrimoine list lines of one list type, limited by the user's restrictive rights from
 * IUtilisateurAffectationListePatrimoineService.
 */
using System;
using System.Linq;
using Dalrozo.Data.Models.Patrimoine;
using Dalrozo.Data.Services.Configuration;

namespace Dalrozo.Data.Services.Patrimoine
{
    public class ListePatrimoineService : Service<ListePatrimoineLigne>, IListePatrimoineService
    {
        public ListePatrimoineService(IDbContext dbContext, IUtilisateurAffectationListePatrimoineService droitsRestrictifsService) 
            : base(dbContext)
        {
            DroitsRestrictifsService = droitsRestrictifsService;
        }

        private IUtilisateurAffectationListePatrimoineService DroitsRestrictifsService { get; set; }

        public IQueryable<ListePatrimoineLigne> GetLignes(TypeListePatrimoine typeListePatrimoine, int? utilisateurId = null)
        {
            // Lines are filtered through the user's authorized ListePatrimoineId values and then
            // by list type. A user with no affectation for this type gets an empty query, not
            // every line.
            if (DroitsRestrictifsService.HasAffectation(typeListePatrimoine, utilisateurId))
            {
                return DroitsRestrictifsService.GetAuthorizedQuery(typeListePatrimoine, Set(), ap => ap.ListePatrimoineId, utilisateurId)
                        .Where(lpl => lpl.ListePatrimoine.Type == typeListePatrimoine);    
            }

            return new ListePatrimoineLigne[] { }.AsQueryable();
        }
    }
}
