using Dalrozo.Data.Models.Patrimoine;
using Dalrozo.Data.DTOs.Patrimoine;
using System;
using System.Linq;

namespace Dalrozo.Data.Services.Interventions
{
    /// <summary>
    /// Interface du service des modèles de contrôle
    /// </summary>
    public interface IModelesControleService : IService<ModeleControle>
    {
        /// <summary>
        /// Retourne les modèles de contrôle dont le libellé correspond à celui passé en paramètre
        /// </summary>
        /// <param name="libelle"></param>
        /// <returns></returns>
        IQueryable<ModeleControle> GetByLibelle(string libelle);
        /// <summary>
        /// Retourne les modèles de controle utilisables pour des articles d'inventaires
        /// </summary>
        /// <param name="upsizeTs">Uniquement les éléments modifiés après cette date</param>
        /// <returns></returns>
        IQueryable<ModeleControle> GetModelesControleForArticlesInventories(DateTime? upsizeTs = null);

        /// <summary>
        /// Récupère les modèles de contrôle pour le web API DalrozoDB
        /// </summary>
        IQueryable<ModeleControleMobile> GetModeleControlesForDalrozoDb();

        /// <summary>
        /// Récupère les Points A vérifier pour le web API DalrozoDB
        /// </summary>
        IQueryable<PointAVerifierDTO> GetPointsAVerifierForDalrozoDb();

        /// <summary>
        /// Récupére par Id en AsNoTracking
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        ModeleControle GetByIdAsNoTracking(int id);
    }
}
