using System.Web.Http.Tracing;

namespace Dalrozo.Data.SelfHosting
{
    /// <summary>
    /// Traceur Web API du serveur DalrozoWeb : inscrit dans le container, il remplace
    /// l'ITraceWriter de Web API.
    /// </summary>
    public interface IDalrozoWebTraceWriter : ITraceWriter
    {
    }
}
