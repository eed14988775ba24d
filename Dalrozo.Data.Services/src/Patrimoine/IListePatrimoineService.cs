using Dalrozo.Data.Models.Patrimoine;
using System.Linq;

namespace Dalrozo.Data.Services.Patrimoine
{
    /// <summary>
    /// Interface du service de la table Vi_ListePatrimoine.
    /// </summary>
    public partial interface IListePatrimoineService : IService<ListePatrimoineLigne>
    {
        /// <summary>
        /// Récupère les lignes d'une liste de patrimoine à partir de ses caractéristiques.
        /// </summary>
        /// <param name="typeListePatrimoine">Le type de liste de patrimoine</param>
        /// <param name="utilisateurId"></param>
        /// <returns></returns>
        IQueryable<ListePatrimoineLigne> GetLignes(TypeListePatrimoine typeListePatrimoine, int? utilisateurId = null);
    }
}
