using Dalrozo.Data.DTOs.Interventions;
using Dalrozo.Data.Models.Interventions;
using Dalrozo.Data.SelfHosting.Filters;
using Dalrozo.Data.Services.Interventions;
using System;
using System.Linq;

namespace Dalrozo.Data.SelfHosting.Controllers.Intervention
{
    /// <summary>
    /// Null values are left out of the serialized responses.
    /// </summary>
    [IgnoreNullValuesFilter]
    public class InterventionsMobileController : DalrozoDTOController<IInterventionService, Models.Interventions.Intervention, InterventionMobile>
    {
        #region Constructors and destructor

        public InterventionsMobileController(IContext context,
                                             IInterventionService service)
            : base(context, service)
        {
        }

        /// <summary>
        ///     Permet d'obtenir si l'utilisateur peut ajouter une entité du type de l'API via ce controller.
        /// </summary>
        protected override bool CanPost => true;


        /// <summary>
        ///     Permet d'obtenir si l'utilisateur peut modifier une entité du type de l'API via ce controller.
        /// </summary>
        protected override bool CanPut => true;

        #endregion

        #region  Overrides of DalrozoEntityController

        /// <summary>
        /// upsizeTs is passed through so that incremental sync and the count use the same filter.
        /// </summary>
        protected override IQueryable<Models.Interventions.Intervention> Queries(DateTime? upsizeTs)
        {
            return Service.GetInterventionsFromServiceGestionnaire(upsizeTs);
        }
        /// <summary>
        /// The count must stay consistent with Queries. Both go through the same service scope and
        /// timestamp.
        /// </summary>
        public override int GetCount(DateTime? upsizeTs = null)
        {
            return Service.GetInterventionsFromServiceGestionnaireCount(upsizeTs);
        }

        #endregion
    }
}
