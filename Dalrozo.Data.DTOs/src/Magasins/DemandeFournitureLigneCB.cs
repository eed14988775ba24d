/*
 * Supply-request line giving the request and the article by id and by number, plus a quantity, a
 * store and optional ArticleMagasinId, MagasinierId and BordereauLivLigneDeDemandeId links.
 */
namespace Dalrozo.Data.DTOs.Magasins
{
	public class DemandeFournitureLigneCB : DTO
	{
		public int DemandeFournitureId { get; set; }
		public string NumeroDFO { get; set; }
		public string NumeroArticle { get; set; }
		public int ArticleId { get; set; }
		public decimal Qte { get; set; }
		public int MagasinId { get; set; }
		public string MagasinNumero { get; set; }
		public int? ArticleMagasinId { get; set; }
		public int? MagasinierId { get; set; }
		public int? BordereauLivLigneDeDemandeId { get; set; }
		public string NumeroColis { get; set; }
	}
}
