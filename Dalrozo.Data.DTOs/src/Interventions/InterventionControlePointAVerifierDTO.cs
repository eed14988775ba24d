/*
 * DTO for one point checked during an intervention control, linking the control and the point with
 * an optional state and a comment.
 */
using Dalrozo.Data.Models.Patrimoine;

namespace Dalrozo.Data.DTOs.Interventions
{
	/// <summary>
	/// DTO Concord de InterventionControlePointAVerifier.
	/// </summary>
	[AutoMapper(typeof(InterventionControlePointAVerifier))]
	public class InterventionControlePointAVerifierDTO : DTO
	{
		public int InterventionControleId { get; set; }
		public int PointAVerifierId { get; set; }
		public int? EtatId { get; set; }
		public string Commentaires { get; set; }
	}
}
