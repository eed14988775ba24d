using System;
using Dalrozo.Data.Models.Interventions;

namespace Dalrozo.Data.DTOs.Interventions
{
	/// <summary>
	/// DTO Mobile pour les agents (opérateurs, véhicules, articles utilisés dans une tâche).
	/// </summary>
	public abstract class HeureMobile : DTO
    {
        public DateTime DateRealisation { get; set; }

        /// <summary>
        /// Decimal hours, e.g. 1.5 for ninety minutes.
        /// </summary>
        public decimal NbHeures { get; set; }

		public bool Facturable { get; set; }
		public int? BonDeTravauxId { get; set; }
		public int? OrdreDeReparationId { get; set; }
		public int? TacheId { get; set; }
    }
}
