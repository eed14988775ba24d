/*
 * Abstract layer adding HeuresAgent, HeuresVehicule and DiversFournitures collections on top of
 * the works state, number and attachments it inherits. OrdreDeReparationMobile derives from it.
 */
using Dalrozo.Data.DTOs.Interventions;
using Dalrozo.Data.Models.Commun;
using Dalrozo.Data.Models.Interventions;
using System.Collections.Generic;

namespace Dalrozo.Data.DTOs
{
    public abstract class BonHeureMobile : BonEtatTravauxDTO
    {
        public virtual ICollection<HeureAgentMobile> HeuresAgent { get; set; }
        public ICollection<HeureVehiculeMobile> HeuresVehicule { get; set; }
        public virtual ICollection<DiversFourniture> DiversFournitures { get; set; }
        protected BonHeureMobile() : base()
        {
        }




    }
}
