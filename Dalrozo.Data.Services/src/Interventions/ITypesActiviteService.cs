using Dalrozo.Data.Models.References;
using System.Linq;

namespace Dalrozo.Data.Services.Interventions
{
    /// <summary>
    /// Interface du service des types d'activité
    /// </summary>
    public interface ITypesActiviteService : IService<TypeActivite>
    {
        /// <summary>
        /// Retourne le type d'activité qui match le libellé complet
        /// </summary>
        /// <param name="libelleComplet"></param>
        /// <returns></returns>
        IQueryable<TypeActivite> GetByLibelle(string libelleComplet);
    }
}
