/*
 * Mobile DTO for a DemandeFourniture line with no AutoMapper attribute. Its validation attributes
 * require the request id and both quantities and limit the designation and the comment to 255
 * characters each.
 */
using System.ComponentModel.DataAnnotations;
using Dalrozo.Data.Models.Commun;
using Dalrozo.Data.Models.Magasins;
using Dalrozo.Data.Models.Ressources;
using Dalrozo.Data.Models.Patrimoine;
using Dalrozo.Data.Models.Budget;

namespace Dalrozo.Data.DTOs.Magasins
{
	/// <summary>
	/// DTO Mobile pour les lignes de DemandeFourniture.
	/// </summary>
	public class DemandeFournitureLigneMobile : DTO
	{
		[Required]
		public int DemandeFournitureId { get; set; }
		public int? ArticleId { get; set; }

		[MaxLength(255)]
		public string Designation { get; set; }

		[Required]
		public decimal QteDemandee { get; set; }

		[Required]
		public decimal QteAccepte { get; set; }

		[MaxLength(255)]
		public string Commentaire { get; set; }
	}
}
