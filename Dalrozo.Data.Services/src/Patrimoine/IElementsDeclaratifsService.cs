using Dalrozo.Data.DTOs.Patrimoine;
using Dalrozo.Data.Models;
using Dalrozo.Data.Models.Patrimoine;
using System.Linq;

namespace Dalrozo.Data.Services.Patrimoine
{
    /// <summary>
    /// Interface du service de la table Vi_ListePatrimoine.
    /// </summary>
    public partial interface IElementsDeclaratifsService : IService<GroupeElements>
    { 
        /// <summary>
        /// Récupère la liste des const_id
        /// </summary>
        /// <returns></returns>
        IQueryable<GroupeElements> GetElementsDeclaratifs();
    }
}
