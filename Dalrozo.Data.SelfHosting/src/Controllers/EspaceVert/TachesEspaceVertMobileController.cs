using Dalrozo.Data.DTOs.EspaceVert;
using Dalrozo.Data.Models.EspaceVert;
using Dalrozo.Data.SelfHosting.Filters;
using Dalrozo.Data.Services.EspaceVert;

namespace Dalrozo.Data.SelfHosting.Controllers.EspaceVert
{
    /// <summary>
    /// Null values are left out of the serialized responses.
    /// </summary>
    [IgnoreNullValuesFilter]
    public class TachesEspaceVertMobileController : DalrozoDTOController<ITachesEspaceVertService, TacheEspaceVert, TacheEspaceVertMobile>
    {
        #region Constructors and destructor

        public TachesEspaceVertMobileController(IContext context,
                                               ITachesEspaceVertService tachesService)
            : base(context, tachesService)
        {
        }

        /// <summary>
        ///     Permet d'obtenir si l'utilisateur peut ajouter une entité du type de l'API via ce controller.
        /// </summary>
        protected override bool CanPost => true;


        /// <summary>
        ///     Permet d'obtenir si l'utilisateur peut modifier une entité du type de l'API via ce controller.
        /// </summary>
        protected override bool CanPut => true;
        #endregion
    }
}
