/*
 * Specialises the generic task service for the green-space task model TacheEspaceVert and exposes
 * it through ITachesEspaceVertService. The class declares no members of its own, so every query
 * and rule it offers comes from TachesServiceBase.
 */
using System.Data.Entity;
using Dalrozo.Data.Models.EspaceVert;
using Dalrozo.Data.Services.Configuration;
using Dalrozo.Data.Services.Interventions;
using Dalrozo.Data.Services.Patrimoine;
using Dalrozo.Data.Models.Interventions;
using Dalrozo.Data.Models.Patrimoine;
using Dalrozo.Data.Models.Configuration;


namespace Dalrozo.Data.Services.EspaceVert
{
    public class TachesEspaceVertService: TachesServiceBase<TacheEspaceVert>, ITachesEspaceVertService
    {

        /// <summary>
        /// Receives the database context and the patrimony, configuration, restrictive-rights,
        /// user-assignment and user services, and hands each one unchanged, in the same order, to
        /// the base constructor.
        /// </summary>
        public TachesEspaceVertService(IDbContext dbContext, IPatrimoineService patrimoineService, IConfigurationApplicationService configurationApplicationService, IConfigurationUtilisateurService configurationUtilisateurService, IDroitsRestrictifsService droitsRestrictifsService, IUtilisateurAffectationTiersService utilisateurAffectationTiersService, IUtilisateurAffectationTypePatrimoineService utilisateurAffectationTypePatrimoineService, IUtilisateurAffectationNaturePatrimoineService utilisateurAffectationNaturePatrimoineService, IUtilisateursService utilisateursService)
            : base(dbContext, patrimoineService, configurationApplicationService, configurationUtilisateurService, droitsRestrictifsService, utilisateurAffectationTiersService, utilisateurAffectationTypePatrimoineService, utilisateurAffectationNaturePatrimoineService, utilisateursService)
        {
        }
    }
}
