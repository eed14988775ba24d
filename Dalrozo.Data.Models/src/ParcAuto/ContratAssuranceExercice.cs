using System.Collections.Generic;

namespace Dalrozo.Data.Models.ParcAuto
{
    /// <summary>
    /// One year of an insurance contract, with that year's premium, point value and insured assets.
    /// </summary>
    public class ContratAssuranceExercice : Entity
    {
        public int ContratAssuranceId { get; set; }

        public int Exercice { get; set; }

        public decimal MontantPrime { get; set; }

        public decimal? ValeurDuPoint { get; set; }

        public string Observations { get; set; }

        public virtual ICollection<ContratAssurancePatrimoine> AssurancePatrimoine { get; set; }
    }
}
