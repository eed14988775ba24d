using AutoMapper;
using Dalrozo.Data.Models.Achats;

namespace Dalrozo.Data.DTOs.Achats
{
    /// <summary>
    /// Gives the supplier's name of an order.
    /// </summary>
    public interface INomFournisseurCommandeSuiviLivraisonValueResolver : IValueResolver<Commande, CommandeSuiviLivraisonDTO, string>
    {
    }
}
