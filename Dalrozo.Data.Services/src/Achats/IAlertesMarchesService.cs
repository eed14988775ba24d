/*
 * Declares per-user queries of alerts over Marche and over MarcheExercice, both taking a user id.
 */
using System.Linq;
using Dalrozo.Data.Models.Achats;

namespace Dalrozo.Data.Services.Achats
{
    public interface IAlertesMarchesService : IService
    {
        IQueryable<Marche> GetAlertes(int utilisateurId);
        IQueryable<MarcheExercice> GetAlertesExercices(int utilisateurId);
    }
}
