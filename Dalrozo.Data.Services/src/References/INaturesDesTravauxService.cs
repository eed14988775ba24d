using Dalrozo.Data.Models;
using Dalrozo.Data.Models.References;
using System.Linq;

namespace Dalrozo.Data.Services.References
{
    /// <summary>
    /// Interface du service de la table Ref_NatureDesTravaux.
    /// </summary>
    public partial interface INaturesDesTravauxService : IService<NatureDesTravaux>
    {
        /// <summary>
        /// Récupère les nature des travaux, filtrées ou non par Parc Auto.
        /// </summary>
        /// <param name="parcAuto"></param>
        /// <returns></returns>
        IQueryable<NatureDesTravaux> GetNaturesDesTravaux(bool parcAuto = false);

        /// <summary>
        /// Récupère les naturess des travaux à partir du libellé donné en paramètre.
        /// </summary>
        /// <param name="libelle"></param>
        /// <returns></returns>
        IQueryable<NatureDesTravaux> GetByCriteres(string libelle, bool? parcAuto);
    }
}
