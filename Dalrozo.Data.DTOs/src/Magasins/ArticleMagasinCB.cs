/*
 * Holds the stock of one article in one store, with an optional location and its label, a
 * default-location flag and the quantity held.
 */
namespace Dalrozo.Data.DTOs.Magasins
{
	public class ArticleMagasinCB : DTO
	{
		public int MagasinId { get; set; }
		public int ArticleId { get; set; }
		public int? MagasinLocalisationId { get; set; }
		public string LibelleLocalisation { get; set; }
		public bool LocalisationParDefaut { get; set; }
		public decimal QuantiteEnStock { get; set; }
	}
}
