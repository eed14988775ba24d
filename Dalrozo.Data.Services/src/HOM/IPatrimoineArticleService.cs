using System;
using System.Collections.Generic;
using System.Linq;
using Dalrozo.Data.DTOs.HOM;
using Dalrozo.Data.Models.HOM;

namespace Dalrozo.Data.Services.HOM
{
    /// <summary>
    /// Service des articles HOM
    /// </summary>
    public interface IPatrimoineArticleService : IService<PatrimoineArticle>
    {
        /// <summary>
        /// Récupère les ids des articles HOM datant de la date de désynchronistion donnée
        /// </summary>
        /// <param name="upsizeTs">Date de désynchronisation</param>
        /// <returns>Query des ids d'articles</returns>
        IEnumerable<int> GetPatrimoineArticleIds(DateTime? upsizeTs = null);
        
        /// <summary>
        /// Récupère les articles à partir de leurs ids
        /// </summary>
        /// <param name="articleIds"></param>
        /// <param name="upsizeTs"></param>
        /// <returns></returns>
        IQueryable<PatrimoineArticleCB> GetPatrimoineArticleByIds(IEnumerable<int> articleIds, DateTime? upsizeTs = null); 

        /// <summary>
        /// Returns the current assignment of one patrimoine as a label string rather than an
        /// entity.
        /// </summary>
        string GetAffectationCourante(int patrimoineId);

        /// <summary>
        /// Bulk form of GetAffectationCourante. It returns every current assignment label in one
        /// dictionary keyed by an int id, so callers need not make one call per patrimoine.
        /// </summary>
        Dictionary<int, string> GetLibellesAffectationsCourantes();
    }
    
}
