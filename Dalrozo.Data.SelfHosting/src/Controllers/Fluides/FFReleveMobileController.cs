namespace Dalrozo.Data.SelfHosting.Controllers.Fluides
{
    using Dalrozo.Data.DTOs.Fluides;
    using Dalrozo.Data.Models.Fluides;
    using Dalrozo.Data.SelfHosting.Filters;
    using Dalrozo.Data.Services.Fluides;

    /// <summary>
    /// Controller for Fluides FF Releve Mobile
    /// </summary>
    [IgnoreNullValuesFilter]
    public class FFReleveMobileController : DalrozoDTOController<IFFReleveService, FFReleve, FFReleveMobile>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="FFReleveMobileController"/> class.
        /// </summary>
        /// <param name="context">Context of the application</param>
        /// <param name="ffReleveService">Service assoc to the controller</param>
        public FFReleveMobileController(IContext context, IFFReleveService ffReleveService)
            : base(context, ffReleveService)
        {
        }

        #region access
        /// <summary>
        /// Gets a value indicating whether can post.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance can post; otherwise, <c>false</c>.
        /// </value>
        protected override bool CanPost => true;

        /// <summary>
        /// Gets a value indicating whether can put.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance can put; otherwise, <c>false</c>.
        /// </value>
        protected override bool CanPut => true;
        #endregion access
    }
}
