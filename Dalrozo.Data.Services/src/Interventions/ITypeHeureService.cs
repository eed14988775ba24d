using Dalrozo.Data.Models.Interventions;

namespace Dalrozo.Data.Services.Interventions
{
    /// <summary>
    /// Interface du service des types d'heure
    /// </summary>
    public interface ITypeHeureService : IService<TypeHeure>
    {
    }
}
