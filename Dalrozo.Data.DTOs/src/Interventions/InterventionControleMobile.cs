/*
 * Mobile DTO for an InterventionControle, mapped through the AutoMapper attribute, carrying the
 * control's date, state, comments and counter, with the checked points as child DTOs.
 */
using System;
using System.Collections.Generic;
using Dalrozo.Data.Models.Patrimoine;

namespace Dalrozo.Data.DTOs.Interventions
{
	/// <summary>
	/// DTO Mobile pour InterventionPatrimoineControle
	/// </summary>
	[AutoMapper(typeof(InterventionControle))]
	public class InterventionControleMobile : DTO
	{
		public DateTime Date { get; set; }
		public int? EtatControleId { get; set; }
		public int InterventionPatrimoineId { get; set; }
		public string Commentaires { get; set; }

		public int ControleId { get; set; }
		public int? CompteurControle { get; set; }

		/// <summary>
		/// Each item points back to its control through InterventionControleId.
		/// </summary>
		public virtual ICollection<InterventionControlePointAVerifierDTO> PointsAVerifier { get; set; }
	}
}
