/*
 * Mobile DTO for an agent's HeureAgent hour line, adding agent, overtime, rate, activity and
 * expense fields to the date, hours and billing flag from HeureMobile.
 */
using Dalrozo.Data.Models.Interventions;
using Dalrozo.Data.Models.Ressources;
using Dalrozo.Data.Models.References;

namespace Dalrozo.Data.DTOs.Interventions
{
	/// <summary>
	/// DTO Concord de HeureAgent
	/// </summary>
	[AutoMapper(typeof(HeureAgent))]
	public class HeureAgentMobile : HeureMobile
	{
		public Agent Agent { get; set; }
		public int? AgentId { get; set; }
		public HeureSupplementaire HeureSupplementaire { get; set; }
		public int? HeureSupplementaireId { get; set; }
		public decimal TauxHoraire { get; set; }
		public decimal TauxHeuresSupplementaires { get; set; }
		public int ServiceId { get; set; }
		/// <summary>
		/// BonDeTravauxMobile.HeuresAgent hides every line where this is true from the mobile side.
		/// </summary>
		public bool Verrou { get; set; }
        public int? TypeActiviteId { get; set; }
		public string Libelle { get; set; }
		public int? TypeHeureId { get; set; }
		public int? TypeFraisId { get; set; }
		/// <summary>
		/// Count of expense units, read together with TauxFrais and TypeFraisId.
		/// </summary>
		public decimal NbFrais { get; set; }
		public decimal TauxFrais { get; set; }
	}
}
