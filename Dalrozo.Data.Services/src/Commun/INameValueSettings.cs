/*
 * Declares a service that exposes settings as a read-only NameValueCollection.
 */
using System.Collections.Specialized;
using Dalrozo.Data.Models.Configuration;
using System.Web;

namespace Dalrozo.Data.Services.Commun
{
    public interface INameValueSettings : IService
    {
        NameValueCollection Collection { get; }
    }
}
