/*
 * Serves TypeActivite entities through the generic entity controller with no overrides, using
 * ITypesActiviteService for data access.
 */
using Dalrozo.Data.Models.References;
using Dalrozo.Data.Services.Interventions;

namespace Dalrozo.Data.SelfHosting.Controllers.Intervention
{
    public class TypesActiviteController : DalrozoEntityController<ITypesActiviteService, TypeActivite>
    {
        #region Constructors and destructor

        public TypesActiviteController(IContext context, ITypesActiviteService typesActiviteService)
            : base(context, typesActiviteService)
        {
        }

        #endregion
    }
}
