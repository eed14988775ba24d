using System.Collections.Generic;
using System.Threading.Tasks;

namespace Dalrozo.Data.Services.Interfaces.DalrozoV6
{
    /// <summary>
    /// Service de l'interface V7 => V6
    /// </summary>
    public interface IInterfaceeDalrozoV6Service : IService
    {
        /// <summary>
        /// Test l'accès au WS de V6
        /// </summary>
        /// <param name="V6Url"></param>
        /// <returns></returns>
        bool Test(string V6Url);

        /// <summary>
        /// Evalue un patrimoine
        /// </summary>
        /// <param name="patrimoineId"></param>
        /// <returns></returns>
        bool EvaluerPatrimoine(int patrimoineId);

        /// <summary>
        /// Envoi d'un E-Mail
        /// </summary>
        /// <param name="subject"></param>
        /// <param name="body"></param>
        /// <param name="senderEMail"></param>
        /// <param name="senderName"></param>
        /// <param name="recipientEMail"></param>
        /// <param name="recipientName"></param>
        /// <param name="cc"></param>
        /// <param name="bcc"></param>
        /// <param name="isBodyHtml"></param>
        /// <param name="filePaths"></param>
        /// <returns></returns>
        Task<bool> EnvoyerEMailAsync(string subject = null, string body = null, string senderEMail = null, string senderName = null, string recipientEMail = null, string recipientName = null, string cc = null, string bcc = null, bool? isBodyHtml = true, IEnumerable<string> filePaths = null);
    }
}
