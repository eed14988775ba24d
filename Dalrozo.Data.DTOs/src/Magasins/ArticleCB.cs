/*
 * DTO for an article's number, description, management unit, divisibility, nature, lot flag and
 * quantity on order, with no AutoMapper attribute.
 */
using Dalrozo.Data.Models.Commun;
using Dalrozo.Data.Models.Magasins;

namespace Dalrozo.Data.DTOs.Magasins
{
	public class ArticleCB : DTO
	{
		public string Number { get; set; }
		public bool fAffecter { get; set; }
		public string Description { get; set; }
		public string UniteDeGestion { get; set; }
		public bool Divisibilite { get; set; }
		public NatureArticle CodeNatureArticle { get; set; }
		public bool GestionLot { get; set; }
		public decimal QuantiteEnCommande { get; set; }
	}
}
