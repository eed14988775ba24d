using Dalrozo.Data.Models.Commun;

namespace Dalrozo.Data.Services.Commun
{
    /// <summary>
    /// Interface du service des priorités
    /// </summary>
    public interface IPrioritesService : IService<Priorite>
    {
    }
}
