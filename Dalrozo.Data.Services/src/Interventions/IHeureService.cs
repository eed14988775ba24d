using Dalrozo.Data.Models.Commun;

namespace Dalrozo.Data.Services.Interventions
{
    /// <summary>
    /// Interface du service des heures
    /// </summary>
    public interface IHeureService<TEntity> : IService<TEntity> where TEntity : HeureEntity
    {
    }
}
