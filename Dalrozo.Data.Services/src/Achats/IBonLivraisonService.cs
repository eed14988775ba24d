using Dalrozo.Data.Models.Achats;

namespace Dalrozo.Data.Services.Achats
{
    /// <summary>
    /// Interface du service des bons de livraison
    /// </summary>
    public interface IBonLivraisonService : IService<BonDeLivraison>
    {
    }
}
