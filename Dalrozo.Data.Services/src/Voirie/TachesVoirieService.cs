/*
 * Binds the shared task-service base to TacheVoirie entities. The class adds no members of its
 * own, so all its behaviour comes from TachesServiceBase<TacheVoirie>, and ITachesVoirieService is
 * the type callers resolve it by.
 */
using Dalrozo.Data.Models.Voirie;
using Dalrozo.Data.Services.Configuration;
using Dalrozo.Data.Services.Patrimoine;
using Dalrozo.Data.Services.Interventions;

namespace Dalrozo.Data.Services.Voirie
{
	public class TachesVoirieService : TachesServiceBase<TacheVoirie>, ITachesVoirieService
	{
		#region Constructeur
		/// <summary>
		/// Takes the database context plus the patrimoine, configuration, restrictive-rights,
		/// user-assignment and user services, and forwards every one to the base constructor in the
		/// same order, so a dependency change must be made in both signatures.
		/// </summary>
		public TachesVoirieService(IDbContext dbContext, IPatrimoineService patrimoineService, IConfigurationApplicationService configurationApplicationService, IConfigurationUtilisateurService configurationUtilisateurService, IDroitsRestrictifsService droitsRestrictifsService, IUtilisateurAffectationTiersService utilisateurAffectationTiersService, IUtilisateurAffectationTypePatrimoineService utilisateurAffectationTypePatrimoineService, IUtilisateurAffectationNaturePatrimoineService utilisateurAffectationNaturePatrimoineService, IUtilisateursService utilisateursService)
			: base(dbContext, patrimoineService, configurationApplicationService, configurationUtilisateurService, droitsRestrictifsService, utilisateurAffectationTiersService, utilisateurAffectationTypePatrimoineService, utilisateurAffectationNaturePatrimoineService, utilisateursService)
		{
		}
		#endregion
	}
}
