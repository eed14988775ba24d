using Dalrozo.Data.Models.Configuration;
using System;
using System.Linq;

namespace Dalrozo.Data.Services.Configuration
{
    /// <summary>
    /// Application-wide settings; GetValue returns the typed value rather than the entity.
    /// </summary>
    public interface IConfigurationApplicationService : IService<ConfigurationApplication>
    {
        IQueryable<ConfigurationApplication> GetConfigurationApplicationCB();

        /// <summary>Retourne toutes de la configuration d'application autorisées en lecture sur mobile.</summary>
        IQueryable<ConfigurationApplication> GetConfigurationApplicationMobile();

        ConfigurationApplication GetConfigurationApplicationParameter(ParametreConfigApplication parameter);

        /// <summary>
        /// Permet de récupèrer directement la valeur du paramètre et non l'objet entier
        /// </summary>
        /// <param name="param">Paramètre de config application dont il faut récupérer la valeur</param>
        /// <typeparam name="T">Type de la valeur de la configApplication</typeparam>
        /// <returns>Valeur de type T du paramètre demandé</returns>
        T GetValue<T>(ParametreConfigApplication param);
    }
}
