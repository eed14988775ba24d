using Dalrozo.Data.Models.Patrimoine;
using System.Linq;

namespace Dalrozo.Data.Services.Patrimoine
{
    /// <summary>
    /// Interface du service de la table EtatPatrimoine.
    /// </summary>
    public partial interface IEtatsPatrimoinesService : IService<EtatPatrimoine>
    {
        /// <summary>
        /// Retourne la liste d'EtatPatrimoine de type historique.
        /// </summary>
        /// <returns></returns>
        IQueryable<EtatPatrimoine> GetEtatPatrimoineHOM();
    }
}
