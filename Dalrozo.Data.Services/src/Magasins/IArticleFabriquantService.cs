using Dalrozo.Data.Models.Magasins;

namespace Dalrozo.Data.Services.Magasins
{
    /// <summary>
    /// Interface du service des fabricants d'articles
    /// </summary>
    public interface IArticleFabriquantService : IService<ArticleFabriquant>
    {
    }
}
