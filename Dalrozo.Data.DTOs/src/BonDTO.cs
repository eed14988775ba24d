/*
 * Abstract base that adds attachments to the numbered chain NumberDTO, DTO, TimeStampedDTO.
 */
using System.Collections.Generic;
using Dalrozo.Data.Models.Commun;

namespace Dalrozo.Data.DTOs
{
    public abstract class BonDTO : NumberDTO
    {
        public ICollection<PieceJointe> PiecesJointes { get; set; }
        protected BonDTO() : base() { }
    }
}
