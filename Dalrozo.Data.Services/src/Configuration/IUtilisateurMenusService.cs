/*
 * Declares a query returning menu ids as integers, with no parameters.
 */
using Dalrozo.Data.Models.Configuration;
using System.Linq;

namespace Dalrozo.Data.Services.Configuration
{
    public interface IUtilisateurMenusService : IServiceBase<UtilisateurMenu>
    {
        IQueryable<int> GetMenuIds();
    }
}
