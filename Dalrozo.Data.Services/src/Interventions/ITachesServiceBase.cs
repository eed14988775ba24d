using Dalrozo.Data.Models.Interventions;

namespace Dalrozo.Data.Services.Interventions
{
    /// <summary>
    /// Interface de base des services de tâches
    /// </summary>
    public interface ITachesServiceBase<T> : IService<T>, IBonHeuresService, Configuration.ISupportUtilisateursService where T : Tache
    {
    }
}
