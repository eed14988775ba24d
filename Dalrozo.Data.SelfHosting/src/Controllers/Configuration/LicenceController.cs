namespace Dalrozo.Data.SelfHosting.Controllers.Configuration
{
    using System;
    using System.Data;
    using System.Linq;
    using System.Web.Http;
    using Dalrozo.Data.Services;
    using Dalrozo.Data.Services.Configuration;

    /// <summary>
    /// Class of the licence controller
    /// </summary>
    [License(Bypass = true)]
    public class LicenceController : DalrozoApiController<ILicence210Service>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="LicenceController" /> class.
        /// </summary>
        /// <param name="context">The context.</param>
        /// <param name="licenceService">Licence related feature services.</param>
        public LicenceController(IContext context, ILicence210Service licenceService)
            : base(context, licenceService)
        {
        }

        /// <summary>
        /// Gets the licence.
        /// </summary>
        /// <returns>Nothing</returns>
        [HttpGet]
        [ActionName("GetLicence")]
        public Models.Configuration.Licence210 GetLicence()
        {
            // The service result is thrown away, and the action always returns null. Any effect
            // comes only from the call itself.
            this.Service.GetLicence210();
            return null;
        }

        /// <summary>
        /// Checks the license.
        /// </summary>
        /// <param name="identifier">The identifier.</param>
        /// <exception cref="DataException">
        /// LicenceRequestDemandedByProductNotIdentified
        /// or
        /// UserAgentNullOrEmpty
        /// </exception>
        [HttpGet]
        [ActionName("CheckLicense")]
        public void CheckLicense(string identifier = null)
        {
            // With no User-Agent header, nothing is checked or saved, and the call still succeeds.
            // Only the product name of the first User-Agent entry is passed to the service.
            if (this.Request.Headers.UserAgent != null && this.Request.Headers.UserAgent.Any())
            {
                // The check and SaveChanges run in one scope. If either one throws, Complete is
                // never reached, and the scope rolls back on dispose.
                using (var transaction = new TransactionScope())
                {
                    this.Service.CheckLicense(
                        identifier,
                        this.Request.Headers.UserAgent.First().Product.Name,
                         Dalrozo.Data.SelfHosting.Configuration.DalrozoMinVersion);

                    this.Context.SaveChanges();
                    transaction.Complete();
                }
            }
        }

        /// <summary>
        /// Gets the version number.
        /// </summary>
        /// <returns>Version number</returns>
        [HttpGet]
        [ActionName("GetVersionNumber")]
        public string GetVersionNumber()
        {
            // This version comes from the licence service, unlike CurrentVersion, which reads the
            // file version of the assembly.
            return this.Service.GetVersionNumber();
        }
    }
}
