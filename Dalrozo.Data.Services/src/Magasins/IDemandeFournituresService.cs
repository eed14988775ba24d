using Dalrozo.Data.Models.Achats;
using Dalrozo.Data.Models.Magasins;
using System.Linq;

namespace Dalrozo.Data.Services.Magasins
{
    /// <summary>
    /// Interface du service de Demande de fourniture
    /// </summary>
    public interface IDemandeFournituresService : IService<DemandeFourniture>
    {
        /// <summary>
        /// Récupère les demandes de fournitures non terminées pur la syncheo
        /// </summary>
        IQueryable<DemandeFourniture> GetDemandesFournitureForSynchro();

        /// <summary>
        /// Met à jour l'état de livraison d'une demande de fourniture
        /// </summary>
        /// <param name="demandeFournitureId">L'id</param>
        EtatLivraison UpdateEtatLivraison(int demandeFournitureId);
    }
}
