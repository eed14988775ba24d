using Dalrozo.Data.DTOs.Batiment;
using Dalrozo.Data.Models.Batiment;
using Dalrozo.Data.Services.Batiment;

namespace Dalrozo.Data.SelfHosting.Controllers.Batiment
{
    /// <summary>
    /// Mobile endpoint for building tasks. Unlike the green-space variant, it has no null-ignoring
    /// filter, so null properties stay in the responses.
    /// </summary>
    public class TachesBatimentMobileController : DalrozoDTOController<ITachesBatimentService, TacheBatiment, TacheBatimentMobile>
    {
        #region Constructors and destructor

        public TachesBatimentMobileController(IContext context,
                                               ITachesBatimentService tachesService)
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
