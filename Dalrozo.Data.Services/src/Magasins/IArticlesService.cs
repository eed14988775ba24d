using Dalrozo.Data.Models.Magasins;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Dalrozo.Data.Services.Magasins
{
    /// <summary>
    /// Interface du service d'articles
    /// </summary>
    public interface IArticlesService : IService<Article>
    {
        /// <summary>
        /// Récupère tous les articles dans les magasins
        /// </summary>
        /// <param name="magasinIds">Ids des magasins</param>
        /// <param name="upsizeTs">Uniquement les éléments modifiés après cette date</param>
        IQueryable<Article> GetArticlesInMagasins(IEnumerable<int> magasinIds, DateTime? upsizeTs = null);

        /// <summary>
        /// Unlike GetArticlesInMagasins, this takes no store filter and no upsize date.
        /// </summary>
        IQueryable<Article> GetArticles();

        /// <summary>
        /// Separate query for the mobile application, apart from GetArticles.
        /// </summary>
        IQueryable<Article> GetArticlesForMobile();

        /// <summary>
        /// Takes the incoming request and returns a complete HTTP response, so the service itself
        /// builds the status and content for article id.
        /// </summary>
        System.Net.Http.HttpResponseMessage GetPhoto(System.Net.Http.HttpRequestMessage request, int id);
    }
}
