using Dalrozo.Data.Models.Interventions;

namespace Dalrozo.Data.Services.Interventions
{
    /// <summary>
    /// Interface du service des projets
    /// </summary>
    public interface IProjetService : IService<Projet>
    {
    }
}
