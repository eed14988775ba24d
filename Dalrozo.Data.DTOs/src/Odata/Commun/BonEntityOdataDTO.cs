/*
 * Abstract bases for voucher-like OData DTOs: NumberDTO plus attached files, and a further level
 * that adds the works state.
 */
using Dalrozo.Data.Models.Commun;
using AutoMapper;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace Dalrozo.Data.DTOs.Odata.Commun
{
    public abstract class BonEntityOdataDTO : NumberDTO
    {
        /// <summary>
        /// Virtual, so subclasses may override it.
        /// </summary>
        public virtual ICollection<PieceJointeOdataDTO> PiecesJointes { get; set; }
    }

    public abstract class BonEtatTravauxEntityOdataDTO : BonEntityOdataDTO
    {
        public EtatTravaux EtatTravaux { get; set; }
    }
}
