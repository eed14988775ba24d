/*
 * Inventory slip line, mapped to BonInventaireLigne, holding an article, an inventory number, a
 * quantity and optional origin and destination asset ids.
 */
using Dalrozo.Data.Models.Mobilier;
using AutoMapper;

namespace Dalrozo.Data.DTOs.Mobilier
{
	[AutoMapper(typeof(BonInventaireLigne))]
	public class BonInventaireLigneCB : DTO
	{
		public int ArticleId { get; set; }
		public string NumeroInventaire { get; set; }
		public int? PatrimoineIdOrigine { get; set; }
		public int? PatrimoineIdDestination { get; set; }
		public decimal Quantite { get; set; }
	}
}
