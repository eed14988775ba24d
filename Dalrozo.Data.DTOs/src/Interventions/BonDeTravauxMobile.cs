/*
 * Mobile header DTO for a BonDeTravaux, built on BonHeureMobile, that pairs each foreign-key id
 * with its navigation object and narrows the inherited HeuresAgent collection before it reaches
 * the mobile side.
 */
using Dalrozo.Data.Models.Patrimoine;
using Dalrozo.Data.Models.Ressources;
using System;
using System.Collections.Generic;
using System.Linq;
using Dalrozo.Data.Models.Interventions;

namespace Dalrozo.Data.DTOs.Interventions
{
	/// <summary>
	/// DTO Mobile pour les entetes de BonDuTravaux.
	/// </summary>
    [AutoMapper(typeof(BonDeTravaux))]
	public class BonDeTravauxMobile : BonHeureMobile
	{
		public int InterventionId { get; set; }
		public InterventionMobile Intervention { get; set; }

        public int? ServiceExecutantId { get; set; }
        public Tiers ServiceExecutant { get; set; }

        public int? TypeActiviteId { get; set; }
        public virtual Models.References.TypeActivite TypeActivite { get; set; }

        public int? MaitreDOeuvreId { get; set; }
		

		public string DescriptionDesTravaux { get; set; }
		public string Observations { get; set; }

		public DateTime? DateProgrammee { get; set; }
		public DateTime? DateProgrammeeFin { get; set; }

		public decimal? QteUniteTravaux { get; set; }

		/// <summary>
		/// Retourne la liste des HeureAgent non "Verrou" pour le mobile.
		/// </summary>
		public override ICollection<HeureAgentMobile> HeuresAgent
		{
			// Each read builds a new list of only the lines whose Verrou is false, so edits to the
			// returned list do not reach the base collection, and a null base collection stays
			// null.
			get { return base.HeuresAgent?.Where(ha => ha.Verrou == false).ToList(); }
			set { base.HeuresAgent = value; }
		}
	}
}
