using Dalrozo.Data.Models.Magasins;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Dalrozo.Data.Services.Magasins
{
    /// <summary>
    /// Interface du service des bordereaux de livraison
    /// </summary>
    public interface IBordereauLivraisonService : IService<BordereauLivraison>
    {
        /// <summary>
        /// Récupère tous les bordereaux dans les magasins
        /// </summary>
        /// <param name="magasinIds">Ids des magasins</param>
        /// <param name="upsizeTs">Uniquement les éléments modifiés après cette date</param>
        IQueryable<BordereauLivraison> GetBordereauLivraison(IEnumerable<int> magasinIds, DateTime? upsizeTs = null);

        /// <summary>
        /// Récupère les bordereaux non terminés
        /// </summary>
        IQueryable<BordereauLivraison> GetBordereauxNonTermines();

        /// <summary>
        /// Met à jour les lignes des bordereaux de livraison
        /// </summary>
        void UpdateLignes(IEnumerable<BordereauLivraisonLigne> bordereauLivraisonLignes);

        /// <summary>
        /// Met à jour les lignes de retours des bordereaux de livraison
        /// </summary>
        void UpdateRetours(IEnumerable<BordereauLivLigneRetour> bordereauLivLigneRetours);
    }
}
