/*
 * Binds PiecesJointesControllerGeneric to OrdreDeReparation. The constructor only passes the
 * context and the IPiecesJointesService, configuration, files and text services to the base, which
 * supplies every action.
 */
using Dalrozo.Data.Models;
using Dalrozo.Data.Models.Patrimoine;
using Dalrozo.Data.Models.ParcAuto;
using Dalrozo.Data.SelfHosting.Controllers.Commun;
using Dalrozo.Data.Services.Commun;
using Dalrozo.Data.Services.Configuration;

namespace Dalrozo.Data.SelfHosting.Controllers.ParcAuto
{
	public class OrdreDeReparationPiecesJointesController : PiecesJointesControllerGeneric<OrdreDeReparation>
	{
		public OrdreDeReparationPiecesJointesController(IContext context,
			IPiecesJointesService piecesJointesService, IConfigurationApplicationService configurationApplicationService,
			IFilesService filesService, ITextUtil textUtil) : base (context, piecesJointesService,
					configurationApplicationService, filesService, textUtil)
		{ }
	}
}
