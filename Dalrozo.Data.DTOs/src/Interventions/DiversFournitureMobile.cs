/*
 * Mobile DTO for a DiversFourniture supply line, mapped through the AutoMapper attribute, holding
 * a quantity, a unit price excluding tax and optional links to a work order, repair order, task or
 * article.
 */
using System;
using System.ComponentModel.DataAnnotations;
using Dalrozo.Data.Models.Interventions;

namespace Dalrozo.Data.DTOs.Interventions
{
	/// <summary>
	/// DTO Mobile pour les articles.
	/// </summary>
    [AutoMapper(typeof(DiversFourniture))]
	public class DiversFournitureMobile:DTO
    {
		/// <summary>
		/// Validation rejects labels longer than 50 characters.
		/// </summary>
		[MaxLength(50)]
        public string Libelle { get; set; }
        public DateTime DateFourniture { get; set; }
        public decimal Quantite { get; set; }
        public decimal MontantUnitaireHT { get; set; }
        public bool Facturable { get; set; }
        public int? BonDeTravauxId { get; set; }
        public int? OrdreDeReparationId { get; set; }
        public int? TacheId { get; set; }
        public int? ArticleId { get; set; }
		public decimal? TauxDeTVA { get; set; }

	}
}
