using Dalrozo.Data.Models;
using Dalrozo.Data.Models.Ressources;
using System.Linq;

namespace Dalrozo.Data.Services.Patrimoine
{
    /// <summary>
    /// Interface du service de la table Ref_TypeDeVoie.
    /// </summary>
    public partial interface ITypeDeVoieService : IService<TypeDeVoie>
    {
        /// <summary>
        /// Récupère une liste des TypeDeVoie à partir du libellé entré en paramètre.
        /// </summary>
        /// <param name="libelle"></param>
        /// <returns></returns>
        IQueryable<TypeDeVoie> GetByLibelle(string libelle);
    }
}
