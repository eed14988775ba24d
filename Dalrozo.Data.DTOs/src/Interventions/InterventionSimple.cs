/*
 * Flat DTO for an Intervention, built on NumberDTO, with the request's subject, description,
 * place, date, work and request states and optional coordinates.
 */
using System;
using Dalrozo.Data.Models.Commun;
using Dalrozo.Data.Models.Interventions;

namespace Dalrozo.Data.DTOs.Interventions
{
	/// <summary>
	/// DTO Concord de Intervention
	/// </summary>
	[AutoMapper(typeof(Intervention))]
	public class InterventionSimple : NumberDTO
	{
		public string Objet { get; set; }
		public string Description { get; set; }
		public string Lieu { get; set; }
		public DateTime DateDeLaDemande { get; set; }
		public int? NatureActiviteId { get; set; }
        public int? TiersDemandeurId { get; set; }

		public EtatTravaux EtatTravaux { get; set; }
		public EtatDemande EtatDemande { get; set; }

        /// <summary>
        /// Both coordinates are nullable, so an intervention can have no position.
        /// </summary>
        public decimal? CoordonneeX { get; set; }
        public decimal? CoordonneeY { get; set; }
    }
}
