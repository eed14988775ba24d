using System.Data.Entity;
using System.Linq;
using Dalrozo.Data.Models.Configuration;

namespace Dalrozo.Data.Services.Configuration
{
    /// <summary>
    /// Service de manipulation de l'entité <see cref="UtilisateurModule"/>.
    /// </summary>
    public class UtilisateurModulesService : ServiceBase<UtilisateurModule>, IUtilisateurModulesService
    {
        public UtilisateurModulesService(IDbContext dbContext, IUtilisateursService utilisateursService,
            ILicence210Service licenceService) 
            : base(dbContext)
        {
            UtilisateursService = utilisateursService;
            LicenceService = licenceService;
        }

        /// <summary>Service d'utilisateurs.</summary>
        private IUtilisateursService UtilisateursService { get; set; }

        /// <summary>Service de licences.</summary>
        private ILicence210Service LicenceService { get; set; }


        /// <summary>Retourne vrai si l'utilisateur spécifié possède une license pour l'utilisation du module spécifié et les droits d'y accéder.</summary>
        public bool HasModule(ModuleId moduleId, int? userId = null)
        {
            // Without a userId, the connected user is used.
            if (userId == null)
            {
                userId = UtilisateursService.GetConnectedUserId();
            }

            // Access needs both a user-module row and a licence count of at least one. The
            // user-module row is checked first.
            if (!Set().Any(um => um.ModuleId == moduleId &&
                                 um.UtilisateurId == userId))
            {
                return false;
            }

            var module = ModuleKeys.Instance[moduleId];
            if (LicenceService.GetLicenceCount(module) < 1)
            {
                return false;
            }

            return true;
        }
    }
}
