/*
 * Binds the generic attachments controller to Tache by passing every dependency straight to
 * PiecesJointesControllerGeneric, which holds all the behaviour; this class adds no members of its
 * own.
 */
using Dalrozo.Data.Models.Interventions;
using Dalrozo.Data.Services.Commun;
using Dalrozo.Data.Services.Configuration;
using Dalrozo.Data.SelfHosting.Controllers.Commun;

namespace Dalrozo.Data.SelfHosting.Controllers.Intervention
{
    public class TachePiecesJointesController : PiecesJointesControllerGeneric<Tache>
    {
        public TachePiecesJointesController(IContext context, IPiecesJointesService piecesJointesService, IConfigurationApplicationService configurationApplicationService, IFilesService filesService, ITextUtil textUtil) : base(context, piecesJointesService, configurationApplicationService, filesService, textUtil)
        {
        }

    }
}
