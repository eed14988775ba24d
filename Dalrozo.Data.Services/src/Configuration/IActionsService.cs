/*
 * Declares a query of the Action configuration entries for the user, with no parameters.
 */
using Dalrozo.Data.Models;
using Dalrozo.Data.Models.Configuration;
using System;
using System.Linq;
using System.Linq.Expressions;

namespace Dalrozo.Data.Services.Configuration
{
    public interface IActionsService : IService
    {
        IQueryable<Models.Configuration.Action> GetActionsUtilisateur();
    }
}
