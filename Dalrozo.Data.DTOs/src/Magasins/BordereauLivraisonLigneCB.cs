/*
 * DTO for one line of a delivery slip, mapped to BordereauLivraisonLigne, with
 * IBordereauLivraisonLigneCBTypeConverter named as its converter and
 * IBordereauLivraisonLigneTypeConverter as the reverse one.
 */
using Dalrozo.Data.Models.Interventions;
using Dalrozo.Data.Models.Magasins;
using Dalrozo.Data.Models.Ressources;
using AutoMapper;

namespace Dalrozo.Data.DTOs.Magasins
{
	/// <summary>
	/// DTO Concord BordereauLivraisonLigne
	/// </summary>
	[AutoMapper(typeof(BordereauLivraisonLigne))]
	[AutoMapperTypeConverter(typeof(IBordereauLivraisonLigneCBTypeConverter))]
    [AutoMapperTypeConverterReverse(typeof(IBordereauLivraisonLigneTypeConverter))]
	public class BordereauLivraisonLigneCB : DTO
	{
		/// <summary>
		/// Sets the kind of line this is, while the slip's return lines use
		/// BordereauLivLigneRetourCB instead.
		/// </summary>
		public TypeLigneBordereau TypeLigneBordereau { get; set; }
		public int BordereauLivraisonId { get; set; }
		public string NumeroColis { get; set; }
		public string NumeroArticle { get; set; }
		public string DescriptionArticle { get; set; } //nous servira pour le mobile
		public string NumeroInventaire { get; set; }
		public decimal QuantiteALivrer { get; set; }
		public decimal QuantiteLivree { get; set; }
		public string Destinataire { get; set; } //nous servira pour le mobile
		public int? DestinataireId { get; set; }
		public int? SignatureId { get; set; }
	}
}
