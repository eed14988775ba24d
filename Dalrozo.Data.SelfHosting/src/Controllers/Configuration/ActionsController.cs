namespace Dalrozo.Data.SelfHosting.Controllers.Configuration
{
    using Dalrozo.Data.SelfHosting.Filters;
    using Dalrozo.Data.Services.Configuration;

    /// <summary>
    /// Actions controller
    /// </summary>
    public class ActionsController : DalrozoApiController<IActionsService>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ActionsController" /> class.
        /// </summary>
        /// <param name="context">The context.</param>
        public ActionsController(IContext context, IActionsService actionsService)
            : base(context, actionsService)
        {
        }
    }
}
