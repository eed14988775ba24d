/*
 * Abstract layer between BonDTO and BonHeureMobile that adds an EtatTravaux.
 */
using Dalrozo.Data.Models.Commun;

namespace Dalrozo.Data.DTOs
{
    public abstract class BonEtatTravauxDTO : BonDTO
    {
        public EtatTravaux EtatTravaux { get; set; }
        protected BonEtatTravauxDTO() : base()
        {

        }
    }
}
