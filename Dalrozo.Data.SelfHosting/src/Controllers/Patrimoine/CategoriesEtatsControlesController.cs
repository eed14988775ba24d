/*
 * Exposes CategorieEtatControle entities over HTTP by passing the context and the categories
 * service to DalrozoEntityController, and adds no actions of its own.
 */
using Dalrozo.Data.Models.Patrimoine;
using Dalrozo.Data.Services.Patrimoine;

namespace Dalrozo.Data.SelfHosting.Controllers.Patrimoine
{
    public class CategoriesEtatsControlesController : DalrozoEntityController<ICategoriesEtatsControlesService, CategorieEtatControle>
    {
        public CategoriesEtatsControlesController(IContext context, ICategoriesEtatsControlesService categoriesEtatsControlesService) : base(context,
            categoriesEtatsControlesService)
        {
        }
    }
}
