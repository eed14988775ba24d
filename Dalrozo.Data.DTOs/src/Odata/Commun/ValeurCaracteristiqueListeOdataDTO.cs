/*
 * Abstract link from a value to a selected list entry, holding both the entry id and the
 * CaracteristiqueListe entry.
 */
using AutoMapper;

using Dalrozo.Data.Models.Commun;

namespace Dalrozo.Data.DTOs.Odata.Commun
{
    public abstract class ValeurCaracteristiqueListeOdataDTO
    {
        public int CaracteristiqueListeId { get; set; }

        public virtual CaracteristiqueListeOdataDTO CaracteristiqueListe { get; set; }
    }
}
