using Dalrozo.Data.Models;
using Dalrozo.Data.Models.References;
using System.Linq;

namespace Dalrozo.Data.Services.References
{
    /// <summary>
    /// Interface du service de la table TypeAdresse.
    /// </summary>
    public partial interface ITypeAdresseService : IService<TypeAdresse>
    {
        /// <summary>
        /// Récupère les TypeAdresse à partir du type de patrimoine associé et du libellé.
        /// </summary>
        /// <param name="typePatrimoineId">Le type de patrimoine associé.</param>
        /// <param name="libelle">Le libellé.</param>
        /// <returns>L'index des types d'adresse dont le type de patrimoine et le libelle contiennent le type de patrimoine et le libelle passés en paramètres.</returns>
        IQueryable<TypeAdresse> GetByCriteres(int? typePatrimoineId, string libelle);
    }
}
