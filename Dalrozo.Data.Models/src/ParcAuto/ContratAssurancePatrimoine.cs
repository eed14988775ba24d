using System;

namespace Dalrozo.Data.Models.ParcAuto
{
    /// <summary>
    /// Insurance of one asset within one contract year.
    /// </summary>
    public class ContratAssurancePatrimoine : Entity
    {
        public int PatrimoineId { get; set; }
        public virtual Dalrozo.Data.Models.Patrimoine.Patrimoine Patrimoine { get; set; }

        /// <summary>
        /// Contract year the coverage belongs to.
        /// </summary>
        public int? ExerciceId { get; set; }

        public decimal? Bonus { get; set; }
        public string Risque { get; set; }
        public decimal? MontantPrime { get; set; }
        public int NombreDePoint { get; set; }
        public DateTime DateDebutAssurance { get; set; }
        public DateTime DateFinAssurance { get; set; }
        public string Souscription { get; set; }
        public string Observations { get; set; }
    }
}
