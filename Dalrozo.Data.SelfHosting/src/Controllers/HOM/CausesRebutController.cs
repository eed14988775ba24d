namespace Dalrozo.Data.SelfHosting.Controllers.HOM
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Web.Http;

    using Dalrozo.Data.Models.HOM;
    using Dalrozo.Data.Services.HOM;

    /// <summary>
    /// Controller Causes Rebut for Advantage WS Controller
    /// </summary>
    public class CausesRebutController : DalrozoEntityController<ICauseRebutService, CauseRebut>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CausesRebutController" /> class.
        /// </summary>
        /// <param name="context">The context.</param>
        /// <param name="causeRebutService">Cause Rebut related feature service.</param>
        public CausesRebutController(IContext context, ICauseRebutService causeRebutService)
            : base(context, causeRebutService)
        {
        }

        #region Advantage WS Section

        /// <summary>
        /// Gets the causes rebut.
        /// </summary>
        /// <returns>All causes rebut</returns>
        [HttpGet]
        [ActionName("CB")]
        public IQueryable<CauseRebut> GetCausesRebut(DateTime? upsizeTs = null) => Service.GetCausesDeMiseAuRebut(upsizeTs);

        /// <summary>
        /// Gets the causes rebut existing Ids.
        /// </summary>
        /// <returns>Causes rebut ids</returns>
        [HttpGet]
        [ActionName("CBIds")]
        public IEnumerable<int> GetIds(DateTime? upsizeTs = null)
            => from i in Service.GetCausesDeMiseAuRebut(upsizeTs).OrderBy(i => i.Id)
               select i.Id;
        #endregion
    }
}
