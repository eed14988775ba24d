using Dalrozo.Data.Models.Commun;
using System.Linq;

namespace Dalrozo.Data.Services.Interfaces.WS.References
{
    /// <summary>
    /// Service de gestion du référentiel Etat de la demande
    /// </summary>
    public interface IEtatDemandeWSService : IServiceBase<EtatDemandeWS>
    {
        /// <summary>
        /// Retourne l'élément dont le libellé correspond au libellé passé en paramètre
        /// </summary>
        IQueryable<EtatDemandeWS> GetByLibelle(string libelle);
    }
}
