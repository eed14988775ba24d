using Dalrozo.Data.Models.Magasins;

namespace Dalrozo.Data.Services.Magasins
{
    /// <summary>
    /// Interface du service des articles des bons de sortie
    /// </summary>
    public interface IBonDeSortieArticlesService : IService<BonDeSortieArticle>
    {
    }
}
