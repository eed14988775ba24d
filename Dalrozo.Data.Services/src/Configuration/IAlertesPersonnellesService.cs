/*
 * Declares a query of the AlertePersonnelle entries tied to a given user id.
 */
using System.Linq;
using Dalrozo.Data.Models.Configuration;
using System.Linq.Expressions;

namespace Dalrozo.Data.Services.Configuration
{
    public interface IAlertesPersonnellesService : IService
    {
        IQueryable<AlertePersonnelle> GetAlertes(int utilisateurId);
    }
}
