using Dalrozo.Data.Models.References;

namespace Dalrozo.Data.Services.References
{
    /// <summary>
    /// Interface du service des heures supplémentaires
    /// </summary>
    public interface IHeuresSupplementairesService : IService<HeureSupplementaire>
    {
    }
}
