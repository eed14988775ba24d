using Dalrozo.Data.Models.Interventions;

namespace Dalrozo.Data.Services.Interventions
{
    /// <summary>
    /// Interface du service des types de frais
    /// </summary>
    public interface ITypeFraisService : IService<TypeFrais>
    {
    }
}
