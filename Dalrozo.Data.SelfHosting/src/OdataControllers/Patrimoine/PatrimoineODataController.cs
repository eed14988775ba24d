/*
 * Declares three OData controllers on DalrozoODataController. One serves patrimoine through
 * IPatrimoineOdataService and PatrimoineSimpleOdataDTO. Two serve voirie through IVoirieService:
 * version 2 uses VoirieOdata2DTO and version 1 uses VoirieOdataDTO. Each constructor only forwards
 * context and service to the base class. Only PatrimoineODataController carries the OpenData
 * licence attribute.
 */
using System.Web.Http.Dispatcher;

namespace Dalrozo.Data.SelfHosting.OdataControllers.Patrimoine
{
    using Dalrozo.Data.DTOs.Odata.Patrimoine;
    using Dalrozo.Data.Models.Patrimoine;
    using Dalrozo.Data.Services.Odata.Patrimoine;
    using Dalrozo.Data.Services.Patrimoine;
    using System.Data.OleDb;
    using System.Diagnostics.CodeAnalysis;
    using System.Linq.Expressions;
    using Microsoft.AspNet.OData;

    

    /// <summary>
    /// Contrôleur du patrimoine Odata version 2
    /// </summary>
    [Dalrozo.Data.Models.Commun.License(Models.Commun.TypeLicence.OpenData)]
    public class PatrimoineODataController : DalrozoODataController<IPatrimoineOdataService, Dalrozo.Data.Models.Patrimoine.Patrimoine, PatrimoineSimpleOdataDTO>
    {
        /// <summary>
        /// Contrôleur du patrimoine Odata version 2
        /// </summary>
        /// <param name="context"></param>
        /// <param name="patrimoineOdataService"></param>
        public PatrimoineODataController(IContext context, IPatrimoineOdataService patrimoineOdataService) 
            : base(context, patrimoineOdataService)
        {
        }

        /// <summary>
        /// Only post is enabled here; CanPut and CanDelete keep whatever the base class returns.
        /// </summary>
        protected override bool CanPost
        {
            get { return true; }
        }
    }

    /// <summary>
    /// Contrôleur du Voirie Odata version 2
    /// </summary>
    public class VoirieOdata2Controller : DalrozoODataController<IVoirieService, Voirie, VoirieOdata2DTO>
    {
        /// <summary>
        /// Shares IVoirieService and the Voirie model with VoirieOdataController; the two differ
        /// only in the DTO they map to.
        /// </summary>
        public VoirieOdata2Controller(IContext context, IVoirieService service)
            : base(context, service)
        {
        }

        /// <summary>
        /// Post, put and delete are all enabled for version 2.
        /// </summary>
        protected override bool CanPost
        {
            get { return true; }
        }

        protected override bool CanPut
        {
        get{return true;}
        }

        protected override bool CanDelete
        {
        get{return true;}
        }
    }

    #region V1


    /// <summary>
    /// Contrôleur du Voirie Odata version 1
    /// </summary>
    public class VoirieOdataController : DalrozoODataController<IVoirieService, Models.Patrimoine.Voirie, VoirieOdataDTO>
    {
        public VoirieOdataController(IContext context, IVoirieService service)
            : base(context, service)
        {
        }

        /// <summary>
        /// Version 1 enables the same three writes as version 2.
        /// </summary>
        protected override bool CanPost
        {
            get { return true; }
        }

        protected override bool CanPut
        {
            get { return true; }
        }

        protected override bool CanDelete
        {
            get { return true; }
        }
    }
    #endregion
}
