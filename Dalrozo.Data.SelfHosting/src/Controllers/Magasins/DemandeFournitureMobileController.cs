using Dalrozo.Data.DTOs.Magasins;
using Dalrozo.Data.Models.Magasins;
using Dalrozo.Data.SelfHosting.Filters;
using Dalrozo.Data.Services.Magasins;

namespace Dalrozo.Data.SelfHosting.Controllers.Magasins
{
    /// <summary>
    /// Null values are left out of the serialized responses.
    /// </summary>
    [IgnoreNullValuesFilter]
    public class DemandeFournitureMobileController : DalrozoDTOController<IDemandeFournituresService,
        DemandeFourniture, DemandeFournitureMobile>
    {
        #region Constructors and destructor

        public DemandeFournitureMobileController(IContext context, IDemandeFournituresService demandeFournitureService)
            : base(context, demandeFournitureService)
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
