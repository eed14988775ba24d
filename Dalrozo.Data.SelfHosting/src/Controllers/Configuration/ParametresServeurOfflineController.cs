namespace Dalrozo.Data.SelfHosting.Controllers.Configuration
{
    using System.Diagnostics;
    using System.Reflection;
    using System.Web.Http;

    using Dalrozo.Data.SelfHosting.Filters;

    /// <summary>
    /// Client parameters controller
    /// </summary>
    public class ParametresServeurOfflineController : ApiController
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ParametresServeurOfflineController" /> class.
        /// </summary>
        public ParametresServeurOfflineController()
            : base()
        {
        }

        /// <summary>
        /// Gets the version number.
        /// </summary>
        /// <returns>The version of assembly</returns>
        [ActionName("CurrentVersion")]
        [License(Bypass = true)]
        public string GetVersionNumber()
        {
            // The version comes from the file version resource of the assembly that is running,
            // not from AssemblyVersion. License is bypassed so that clients can read it before
            // they hold a licence.
            FileVersionInfo info = FileVersionInfo.GetVersionInfo(Assembly.GetExecutingAssembly().Location);
            return info.FileVersion;
        }
    }
}
