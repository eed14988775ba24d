using Dalrozo.Data.Models.Magasins;
using Dalrozo.Data.Services.Magasins;
using Dalrozo.Data.SelfHosting.Filters;

namespace Dalrozo.Data.SelfHosting.Controllers.Magasins
{
    /// <summary>
    /// Controleur Web API des magasins.
    /// </summary>
    public class MagasinsController : DalrozoEntityController<IMagasinsService, Magasin>
    {
        #region CONSTRUCTEURS

        /// <summary>
        /// Constructeur.
        /// </summary>
        /// <param name="context">Contexte DALROZO.</param>
        /// <param name="magasinsService">Service des Magasins.</param>
        public MagasinsController(IContext context, IMagasinsService magasinsService)
            : base(context, magasinsService) { }

        #endregion CONSTRUCTEURS

    }
}
