/*
 * Flat counterpart of InterventionPatrimoineMobile that keeps only the asset id and the optional
 * intervention, repair order and task ids.
 */
using Dalrozo.Data.Models.Patrimoine;

namespace Dalrozo.Data.DTOs.Interventions
{
	/// <summary>
	/// DTO Concord InterventionPatrimoine
	/// </summary>
	[AutoMapper(typeof(InterventionPatrimoine))]
	public class InterventionPatrimoineSimple : DTO
	{
		public int PatrimoineId { get; set; }
		public int? InterventionId { get; set; }
		public int? OrdreDeReparationId { get; set; }
		public int? TacheId { get; set; }
	}
}
