/*
 * Declares a lookup returning a database string for a connected user id and device id.
 */
using Dalrozo.Data.Models.Configuration;

namespace Dalrozo.Data.Services.Commun
{
    public interface IDalrozoDbService : IService
    {
        string GetDatabase(int connectedUserId, string deviceId);
    }
}
