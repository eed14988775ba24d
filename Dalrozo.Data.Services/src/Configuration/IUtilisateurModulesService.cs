using Dalrozo.Data.Models.Configuration;

namespace Dalrozo.Data.Services.Configuration
{
    /// <summary>
    /// Contrôle les accès aux modules utilisateurs
    /// </summary>
    public interface IUtilisateurModulesService : IServiceBase<UtilisateurModule>
    {
        /// <summary>
        /// Est ce que l'utilisateur connecté a le module dans ses préférences d'utilisateur
        /// </summary>
        /// <param name="moduleId"></param>
        /// <returns></returns>
        bool HasModule(ModuleId moduleId, int? userId = null);
    }
}
