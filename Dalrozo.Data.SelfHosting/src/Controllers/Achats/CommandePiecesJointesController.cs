/*
 * Specialises the generic attachment upload controller for orders. It adds the order service so
 * that an upload can be tied to an order named either by its id or by its business numbers.
 */
using System.Collections.Specialized;
using Dalrozo.Data.Models.Achats;
using Dalrozo.Data.SelfHosting.Controllers.Commun;
using Dalrozo.Data.Services.Achats;
using Dalrozo.Data.Services.Commun;
using Dalrozo.Data.Services.Configuration;

namespace Dalrozo.Data.SelfHosting.Controllers.Achats
{
    [License("CommandePiecesJointes")]
    public class CommandePiecesJointesController : PiecesJointesControllerGeneric<Commande>
    {
        public CommandePiecesJointesController(IContext context, IPiecesJointesService piecesJointesService, IConfigurationApplicationService configurationApplicationService, IFilesService filesService, ITextUtil textUtil, ICommandeService commandeService) : base(context, piecesJointesService, configurationApplicationService, filesService, textUtil)
        {
            CommandeService = commandeService;
        }

        private ICommandeService CommandeService { get; set; }

        /// <summary>
        /// A non-null ObjectId form field wins and is read with int.Parse, so non-numeric text
        /// throws FormatException. Without it, the order is looked up by the three number fields
        /// and the Id of the result is returned.
        /// </summary>
        protected override int GetObjectId(NameValueCollection formData)
        {
            var objectId = formData["ObjectId"];
            if (objectId != null)
            {
                return int.Parse(objectId);
            }
            else
            {
                return CommandeService.Find(formData["NumeroEngagement"], formData["NumeroCommandeDalrozo"], formData["NumeroCommandeCompta"]).Id;
            }
        }
    }
}
