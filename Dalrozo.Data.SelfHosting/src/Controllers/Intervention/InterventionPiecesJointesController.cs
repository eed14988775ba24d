/*
 * Declares two attachment controllers that reuse PiecesJointesControllerGeneric without adding
 * behaviour: one is bound to BonDeTravaux and the other to Intervention. They differ only in the
 * type argument, and both pass the same five dependencies unchanged to the base constructor.
 */
using Dalrozo.Data.Models.Interventions;
using Dalrozo.Data.SelfHosting.Controllers.Commun;
using Dalrozo.Data.Services.Commun;
using Dalrozo.Data.Services.Configuration;

namespace Dalrozo.Data.SelfHosting.Controllers.Intervention
{
    public class BonDeTravauxPiecesJointesController : PiecesJointesControllerGeneric<BonDeTravaux>
    {
        #region Constructors and destructor

        public BonDeTravauxPiecesJointesController(IContext context,
                                                   IPiecesJointesService piecesJointesService,
                                                   IConfigurationApplicationService configurationApplicationService,
                                                   IFilesService filesService, ITextUtil textUtil)
            : base(context, piecesJointesService, configurationApplicationService, filesService, textUtil)
        {
        }

        #endregion
    }

    /// <summary>
    /// Models.Interventions.Intervention is written out in full because, inside a namespace ending
    /// in Intervention, the bare name would resolve to that namespace rather than to the class.
    /// </summary>
    public class InterventionPiecesJointesController : PiecesJointesControllerGeneric<Models.Interventions.Intervention>
    {
        #region Constructors and destructor

        public InterventionPiecesJointesController(IContext context, IPiecesJointesService piecesJointesService,
                                                   IConfigurationApplicationService configurationApplicationService,
                                                   IFilesService filesService, ITextUtil textUtil)
            : base(context, piecesJointesService, configurationApplicationService, filesService, textUtil)
        {
        }

        #endregion
    }
}
