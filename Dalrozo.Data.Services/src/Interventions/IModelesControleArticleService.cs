using Dalrozo.Data.Models.Patrimoine;

namespace Dalrozo.Data.Services.Interventions
{
    /// <summary>
    /// Interface du service des articles des modèles de contrôle
    /// </summary>
    public interface IModelesControleArticleService : IServiceBase<ModeleControleArticle>
    {
    }
}
