using System.Collections.Generic;
using AutoMapper;
using Dalrozo.Data.Models.Achats;

namespace Dalrozo.Data.DTOs.Achats
{
    /// <summary>
    /// Gives the delivery tracking of an order's lines.
    /// </summary>
    public interface ICommandeLigneSuiviLivraisonValueResolver : IValueResolver<Commande, CommandeSuiviLivraisonDTO, ICollection<CommandeLigneSuiviLivraisonDTO>>
    {
    }
}
