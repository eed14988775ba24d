using Dalrozo.Data.Models;
using Dalrozo.Data.Models.Patrimoine;
using System.Linq;

namespace Dalrozo.Data.Services.Patrimoine
{
    /// <summary>
    /// Interface du service de la table Vi_ListePatrimoine.
    /// </summary>
    public partial interface IClassificationService : IService<Classification>
    { 
        /// <summary>
        /// Récupère les flux correspondants aux critères de recherche.
        /// </summary>
        /// <param name="classificationPereId"></param>
        /// <param name="codePremiereClassification"></param>
        /// <param name="codeTypePatrimoine"></param>
        /// <param name="codeTypeClassification"></param>
        /// <param name="numero"></param>
        /// <param name="libelleComplet"></param>
        /// <returns></returns>
        IQueryable<Classification> GetByCriteres(int? classificationPereId, int? codePremiereClassification, int? codeTypePatrimoine, int? codeTypeClassification, string numero, string libelleComplet);
    }
}
