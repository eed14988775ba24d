/*
 * Plain DTO with no AutoMapper attribute that combines an intervention control's date, state,
 * comments and counter with the NumeroBon of the linked control.
 */
using System;

namespace Dalrozo.Data.DTOs.Interventions
{
	/// <summary>
	/// DTO Concord de InterventionPatrimoineControle
	/// Avec Controle.NumeroBon
	/// </summary>
	public class InterventionControleDalrozoDb : DTO
	{
		public DateTime Date { get; set; }
		public int? EtatControleId { get; set; }
		public int? InterventionPatrimoineId { get; set; }
		public string Commentaires { get; set; }
		public int? CompteurControle { get; set; }
		public int ControleId { get; set; }
		public string NumeroBon { get; set; }
	}
}
