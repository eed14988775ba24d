using Dalrozo.Data.Models.Magasins;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Dalrozo.Data.Services.Magasins
{
    /// <summary>
    /// Interface du service de la table intermédiaire entre la ligne de bordereau
    /// et la ligne de demande de fourniture
    /// </summary>
    public interface IBordereauLivLigneDeDemandeService : IService<BordereauLivLigneDeDemande>
    {
        /// <summary>
        /// Récupère les bords de liv de ligne de demande par ligne de demande
        /// </summary>
        /// <param name="dfoLigneIds">Ids des lignes de demande</param>
        /// <param name="upsizeTs">Uniquement les éléments modifiés après cette date</param>
        IQueryable<BordereauLivLigneDeDemande> GetBordereauLivLigneDeDemandeByDfoLigne(IEnumerable<int> dfoLigneIds, DateTime? upsizeTs = null);
    }
}
