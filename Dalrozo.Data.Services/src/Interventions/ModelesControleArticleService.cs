using Dalrozo.Data.Models.Interventions;
using Dalrozo.Data.Models.Patrimoine;

namespace Dalrozo.Data.Services.Interventions
{
    /// <summary>
    /// Adds no rules of its own to the base service.
    /// </summary>
    public class ModelesControleArticleService : ServiceBase<ModeleControleArticle>, IModelesControleArticleService
    {
        /// <summary>
        /// Initialisation d'une nouvelle instance la classe <see cref="ModelesControleArticleService" />.
        /// </summary>
        /// <param name="dbContext">Le contexte de données.</param>
        public ModelesControleArticleService(IDbContext dbContext)
            : base(dbContext)
        {
        }
    }
}
