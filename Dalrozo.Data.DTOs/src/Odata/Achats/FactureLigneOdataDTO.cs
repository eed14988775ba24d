/*
 * OData DTO for an invoice line, mapped to FactureLigne, that links the invoice and optional
 * order, ventilation and fee lines by id and gives labelled quantity, discount rates, price and
 * VAT rate.
 */
using Newtonsoft.Json;
using Dalrozo.Data.Models.Achats;
using Dalrozo.Data.Models.Budget;
using Dalrozo.Data.Models.Patrimoine;
using Dalrozo.Data.Models.Commun;
using Dalrozo.Data.Models.Ressources;
using Dalrozo.Data.Models.Comptabilite;
using Dalrozo.Data.Models.References;
using Dalrozo.Data.DTOs.Odata.Patrimoine;
using AutoMapper;

namespace Dalrozo.Data.DTOs.Odata.Achats
{
	[AutoMapper(typeof(FactureLigne))]
	public class FactureLigneOdataDTO : DTO
	{
		/// <summary>
		/// Id of the parent invoice, whose FactureOdataDTO.Lignes holds these lines.
		/// </summary>
		public int IdFact { get; set; }

		public int? IdCommandeLigne { get; set; }

		public int? IdVentilationligne { get; set; }

		public int? IdFraisLigne { get; set; }

		public int? IdVentilationFraisLigne { get; set; }

		[Odata("Quantité fcaturée")]
		public decimal QuantiteFacturee { get; set; }

		/// <summary>
		/// The line discount and the invoice-wide discount are stored separately.
		/// </summary>
		[Odata("Taux de remise")]
		public decimal RemiseLigneFacture { get; set; }

		[Odata("Taux de remise globale")]
		public decimal RemiseGlobaleFacture { get; set; }

		[Odata("Prix Ht facturé")]
		public decimal PrixHTFacture { get; set; }

		[Odata("Taux de TVA")]
		public decimal TauxDeTva { get; set; }
	}
}
