namespace Dalrozo.Data.SelfHosting.Controllers.Configuration
{
    using System.Linq;
    using System.Web.Http;
    
    using Dalrozo.Data.Models.Configuration;
    using Dalrozo.Data.Services.Configuration;

    /// <summary>
    /// Configuration utilisateur controller
    /// </summary>
    public class ConfigurationUtilisateurController : DalrozoApiController<IConfigurationUtilisateurService>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ConfigurationUtilisateurController" /> class.
        /// </summary>
        /// <param name="context">The context.</param>
        /// <param name="configurationUtilisateurService">Configuration Utilisateur related feature services.</param>
        public ConfigurationUtilisateurController(IContext context, IConfigurationUtilisateurService configurationUtilisateurService)
            : base(context, configurationUtilisateurService)
        {
        }

        /// <summary>
        /// Gets the configuration utilisateur mobile.
        /// </summary>
        /// <returns>User configuration for mobile</returns>
        [HttpGet]
        [ActionName("Mobile")]
        public IQueryable<ConfigurationUtilisateur> GetConfigurationUtilisateurMobile()
        {
            // The result stays an IQueryable, so OData options from mobile clients are applied to
            // the service query.
            return this.Service.GetConfigurationUtilisateurMobile();
        }
    }
}
