/*
 * Mobile DTO for an InterventionPatrimoine that links an asset to an intervention, a repair order
 * or a task through optional ids, with the asset as a PatrimoineMobile and its control as nested
 * DTOs.
 */
using Dalrozo.Data.DTOs.Patrimoine;
using Dalrozo.Data.Models.Patrimoine;
using Dalrozo.Data.Models.Ressources;


namespace Dalrozo.Data.DTOs.Interventions
{
	/// <summary>
	/// DTO Mobile pour les controles du patrimoine.
	/// </summary>
	[AutoMapper(typeof(InterventionPatrimoine))]
	public class InterventionPatrimoineMobile : DTO
	{
		public int PatrimoineId { get; set; }
		public PatrimoineMobile Patrimoine { get; set; }

		public int? InterventionId { get; set; }
		public int? OrdreDeReparationId { get; set; }
        public int? TacheId { get; set; }


		public InterventionControleMobile Controle { get; set; }
	}
}
