namespace Dalrozo.Data.SelfHosting.Controllers.HOM
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Web.Http;

    using Dalrozo.Data.DTOs.HOM;
    using Dalrozo.Data.Models.HOM;
    using Dalrozo.Data.Services.HOM;

    /// <summary>
    /// Controller Patrimoine Articles for Advantage WS Controller
    /// </summary>
    public class PatrimoineArticlesController : DalrozoEntityController<IPatrimoineArticleService, PatrimoineArticle>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PatrimoineArticlesController" /> class.
        /// </summary>
        /// <param name="context">The context.</param>
        /// <param name="patrimoineArticleService">Patrimoine Article related feature service.</param>
        public PatrimoineArticlesController(IContext context, IPatrimoineArticleService patrimoineArticleService)
            : base(context, patrimoineArticleService)
        {
        }

        #region Advantage WS Section

        /// <summary>
        /// Gets the patrimoine articles.
        /// </summary>
        /// <param name="Id">The Ids.</param>
        /// <param name="upsizeTs">Upsize timestamp</param>
        /// <returns>All patrimoine articles</returns>
        [HttpGet]
        [ActionName("CB")]
        public IQueryable<PatrimoineArticleCB> GetPatrimoineArticlesCB([FromUri] IEnumerable<int> Id, DateTime? upsizeTs = null) => Service.GetPatrimoineArticleByIds(Id, upsizeTs);

        /// <summary>
        /// Gets the patrimoine articles existing Ids.
        /// </summary>
        /// <param name="articleIds">Articles ids to look for</param>
        /// <returns>Patrimoine articles ids</returns>
        [HttpGet]
        [ActionName("CBIds")]
        public IEnumerable<int> GetIds([FromUri] IEnumerable<int> articleIds)
            => from i in Service.GetPatrimoineArticleByIds(null).OrderBy(i => i.Id)
               where articleIds.Contains(i.ArticleId)
               select i.Id;

        /// <summary>
        /// Gets the patrimoine articles existing Ids without restriction with the given Ids.
        /// </summary>
        /// <returns>Patrimoine articles ids</returns>
        [HttpGet]
        [ActionName("CBAllIds")]
        public IEnumerable<int> GetAllIds(DateTime? upsizeTs = null) => Service.GetPatrimoineArticleIds(upsizeTs);

        #endregion

        /// <summary>
        /// Retour de la fonction GetAffectationCourante
        /// </summary>
        /// <param name="patrimoineId">Identifiant unique du patrimoineId</param>
        /// <returns>Retourne la chaine de caractere de l'affectation</returns>
        [HttpGet]
        [ActionName("GetAffectationCourante")]
        public string GetAffectationCourante(int patrimoineId) => Service.GetAffectationCourante(patrimoineId);
    }
}
