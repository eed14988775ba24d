namespace Dalrozo.Data.SelfHosting.Controllers.Configuration
{
    using System.Linq;
    using System.Web.Http;

    using Dalrozo.Data.Models.Configuration;
    using Dalrozo.Data.Services.Configuration;

    /// <summary>
    /// Configuration Application controller for W.S
    /// </summary>
    public class ConfigurationApplicationController : DalrozoEntityController<IConfigurationApplicationService, ConfigurationApplication>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ConfigurationApplicationController" /> class.
        /// </summary>
        /// <param name="context">The context.</param>
        /// <param name="configurationApplicationService">Configuration Application related feature services.</param>
        public ConfigurationApplicationController(IContext context, IConfigurationApplicationService configurationApplicationService)
            : base(context, configurationApplicationService)
        {
        }

        /// <summary>
        /// Gets the configuration application CB.
        /// </summary>
        /// <returns>A list of configuration applications</returns>
        /// <remarks>Only called from advantage client side.</remarks>
        [HttpGet]
        [ActionName("CB")]
        public IQueryable<ConfigurationApplication> GetConfigurationApplicationCB()
        {
            // Only the advantage client calls this. The mobile variant is a separate service
            // query, so the two filters can differ.
            return this.Service.GetConfigurationApplicationCB();
        }

        /// <summary>
        /// Gets the configuration application mobile.
        /// </summary>
        /// <returns>A list of configuration applications</returns>
        [HttpGet]
        [ActionName("Mobile")]
        public IQueryable<ConfigurationApplication> GetConfigurationApplicationMobile()
        {
            // The result stays an IQueryable for OData composition. The mobile selection is made
            // entirely inside the service.
            return Service.GetConfigurationApplicationMobile();
        }
    }
}
