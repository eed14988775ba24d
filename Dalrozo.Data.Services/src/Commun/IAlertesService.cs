/*
 * Declares a service whose only member, SendMails, is asynchronous. It returns a Task that callers
 * await to know when sending has finished and to see any exception it raised.
 */
using Dalrozo.Data.Models;
using Dalrozo.Data.Models.Configuration;
using Dalrozo.Data.Models.Ressources;
using Microsoft.Extensions.DependencyInjection;
using System.Net.Mail;
using Dalrozo.Data.Services.Commun;
using System.Data.Entity;
using Dalrozo.Data.Models.Achats;
using System.Net.Http;
using System.Web;
using System.Threading.Tasks;
using Dalrozo.Data.Mappings;
using Dalrozo.Utils;
using Diagnostics = System.Diagnostics;
using LigneCommande = Dalrozo.Data.Models.Achats.CommandeLigne;
using Patrimoine = Dalrozo.Data.Models.Patrimoine.Patrimoine;
using Dalrozo.Data.Models.Commun;

namespace Dalrozo.Data.Services.Commun
{
    public interface IAlertesService : IService
    {
        Task SendMails();
    }
}
