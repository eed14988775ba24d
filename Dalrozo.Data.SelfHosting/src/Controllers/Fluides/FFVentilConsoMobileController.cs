namespace Dalrozo.Data.SelfHosting.Controllers.Fluides
{
    using Dalrozo.Data.DTOs.Fluides;
    using Dalrozo.Data.Models.Fluides;
    using Dalrozo.Data.SelfHosting.Filters;
    using Dalrozo.Data.Services.Fluides;

    /// <summary>
    /// Controller for Fluides FF Ventilation de consommations Mobile
    /// </summary>
    [IgnoreNullValuesFilter]
    public class FFVentilConsoMobileController : DalrozoDTOController<IFFVentilConsoService, FFVentilConso, FFVentilConsoMobile>
    {

        /// <summary>
        /// Initializes a new instance of the <see cref="FFVentilConsoMobileController"/> class.
        /// </summary>
        /// <param name="context">Context of the application</param>
        /// <param name="ffVentilConsoService">Service assoc to the controller</param>
        public FFVentilConsoMobileController(IContext context, IFFVentilConsoService ffVentilConsoService)
            : base(context, ffVentilConsoService)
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

        /// <summary>
        /// Gets a value indicating whether can delete.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance can delete; otherwise, <c>false</c>.
        /// </value>
        protected override bool CanDelete => true;
    }
}
