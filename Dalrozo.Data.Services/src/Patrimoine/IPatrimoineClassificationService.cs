using Dalrozo.Data.Models;
using Dalrozo.Data.Models.Patrimoine;
using System.Linq;

namespace Dalrozo.Data.Services.Patrimoine
{
    /// <summary>
    /// Interface du service de la table PatrimoineClassification.
    /// </summary>
    public partial interface IPatrimoineClassificationService : IService<PatrimoineClassification>
    { 
        /// <summary>
        /// Récupère les classifications du patrimoine qui correspondent aux paramètres passé en critères.
        /// </summary>
        /// <param name="patrimoineId"></param>
        /// <param name="numeroPatrimoine1"></param>
        /// <param name="numeroPatrimoine2"></param>
        /// <param name="codeSIG"></param>
        /// <returns></returns>
        IQueryable<PatrimoineClassification> GetByCriteres(int? patrimoineId, string numeroPatrimoine1, string numeroPatrimoine2, string codeSIG);
    }
}
