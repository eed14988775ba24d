using Dalrozo.Data.Models.Magasins;
using System.Collections.Generic;
using System.Linq;

namespace Dalrozo.Data.Services.Magasins
{
    /// <summary>
    /// Interface du service d'articles magasin
    /// </summary>
    public interface IArticleMagasinService : IService<ArticleMagasin>
    {
        /// <summary>
        /// Récupère tous les articles magasins dans les magasins
        /// </summary>
        /// <param name="magasinIds">Ids des magasins</param>
        /// <param name="upsizeTs">Uniquement les éléments modifiés après cette date</param>
        IQueryable<ArticleMagasin> GetArticlesMagasinsInMagasins(IEnumerable<int> magasinIds, System.DateTime? upsizeTs = null);
    }
}
