/*
 * Exposes the task service for TacheBatiment by binding the generic TachesServiceBase to that
 * entity type and to the ITachesBatimentService interface. It adds no behaviour of its own, so
 * every query and rule comes from the base class.
 */
using Dalrozo.Data.Models.Batiment;
using Dalrozo.Data.Services.Configuration;
using Dalrozo.Data.Services.Interventions;
using Dalrozo.Data.Services.Patrimoine;

namespace Dalrozo.Data.Services.Batiment
{
    public class TachesBatimentService : TachesServiceBase<TacheBatiment>, ITachesBatimentService
    {
        /// <summary>
        /// Forwards all nine dependencies to the base constructor unchanged and in the same order,
        /// so any change to the base signature must be mirrored here.
        /// </summary>
        public TachesBatimentService(IDbContext dbContext,
            IPatrimoineService patrimoineService,
            IConfigurationApplicationService configurationApplicationService,
            IConfigurationUtilisateurService configurationUtilisateurService,
            IDroitsRestrictifsService droitsRestrictifsService,
            IUtilisateurAffectationTiersService utilisateurAffectationTiersService,
            IUtilisateurAffectationTypePatrimoineService utilisateurAffectationTypePatrimoineService,
            IUtilisateurAffectationNaturePatrimoineService utilisateurAffectationNaturePatrimoineService,
            IUtilisateursService utilisateursService)
            : base(dbContext, patrimoineService, configurationApplicationService, configurationUtilisateurService, droitsRestrictifsService, utilisateurAffectationTiersService, utilisateurAffectationTypePatrimoineService, utilisateurAffectationNaturePatrimoineService, utilisateursService)
        {
        }
    }
}
