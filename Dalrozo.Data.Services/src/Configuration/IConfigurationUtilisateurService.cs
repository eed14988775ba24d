/*
 * Declares user configuration queries, one of them for mobile. Two typed GetValue overloads read a
 * ParametreConfigUtilisateur: one without a user id and one for an explicit user id.
 */
using Dalrozo.Data.Models.Configuration;
using System.Linq;

namespace Dalrozo.Data.Services.Configuration
{
    public interface IConfigurationUtilisateurService : IServiceBase<ConfigurationUtilisateur>
    {
        IQueryable<ConfigurationUtilisateur> GetConfigurationUtilisateurMobile();
        IQueryable<ConfigurationUtilisateur> GetConfigurationUtilisateur();

        T GetValue<T>(ParametreConfigUtilisateur param);
        T GetValue<T>(ParametreConfigUtilisateur param, int userId);
    }
}
