using Dalrozo.Data.Models.Commun;
using System.Linq;

namespace Dalrozo.Data.Services.Interfaces.WS.References
{
    /// <summary>
    /// Service de gestion du référentiel Etat des travaux
    /// </summary>
    public interface IEtatTravauxWSService : IServiceBaseClass<EtatTravauxWS>
    {
        /// <summary>
        /// Retourne tous les éléments référentiels selon les filtres
        /// </summary>
        new IQueryable<EtatTravauxWS> Get();

        /// <summary>
        /// Retourne l'élément dont le libellé correspond au libellé passé en paramètre
        /// </summary>
        IQueryable<EtatTravauxWS> GetByLibelle(string libelle);
    }
}
