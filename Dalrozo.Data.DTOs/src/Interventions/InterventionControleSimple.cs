/*
 * Flat DTO for an InterventionControle that leaves out the checked points and the counter carried
 * by InterventionControleMobile.
 */
using System;
using Dalrozo.Data.Models.Patrimoine;

namespace Dalrozo.Data.DTOs.Interventions
{
	/// <summary>
	/// DTO Concord InterventionPatrimoineControle
	/// </summary>
	[AutoMapper(typeof(InterventionControle))]
	public class InterventionControleSimple : DTO
	{
		public int ControleId { get; set; }

		public DateTime Date { get; set; }
		public int? EtatControleId { get; set; }
		public string Commentaires { get; set; }

		public int InterventionPatrimoineId { get; set; }
	}
}
