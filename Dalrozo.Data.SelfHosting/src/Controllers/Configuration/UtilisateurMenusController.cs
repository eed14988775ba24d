namespace Dalrozo.Data.SelfHosting.Controllers.Configuration
{
    using System.Linq;
    using System.Web.Http;

    using Dalrozo.Data.Services.Configuration;

    /// <summary>
    /// Utilisateur menus controller
    /// </summary>
    public class UtilisateurMenusController : DalrozoApiController<IUtilisateurMenusService>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="UtilisateurMenusController" /> class.
        /// </summary>
        /// <param name="context">The context.</param>
        public UtilisateurMenusController(IContext context, IUtilisateurMenusService utilisateurMenusService)
            : base(context, utilisateurMenusService)
        {
        }

        /// <summary>
        /// Gets the menu ids
        /// </summary>
        /// <returns>Menu ids</returns>
        [ActionName("Default")]
        public IQueryable<int> GetMenuIds()
        {
            // No HttpGet attribute is given. Web API matches the action by its Get prefix, and the
            // caller's OData options compose onto the returned query.
            return Service.GetMenuIds();
        }
    }
}
