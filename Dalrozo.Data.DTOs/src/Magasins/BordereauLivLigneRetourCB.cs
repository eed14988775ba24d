/*
 * DTO for a return line of a delivery slip, mapped to BordereauLivLigneRetour through the
 * AutoMapper attribute, with IBordereauLivLigneRetourCBTypeConverter named as its type converter.
 */
using Dalrozo.Data.Models.Interventions;
using Dalrozo.Data.Models.Magasins;
using Dalrozo.Data.Models.Ressources;
using AutoMapper;

namespace Dalrozo.Data.DTOs.Magasins
{
	[AutoMapper(typeof (BordereauLivLigneRetour))]
	[AutoMapperTypeConverter(typeof (IBordereauLivLigneRetourCBTypeConverter))]
	public class BordereauLivLigneRetourCB : DTO
	{
		public int BordereauLivraisonId { get; set; }
		public string NumeroColis { get; set; }
		public string NumeroArticle { get; set; }
		public string NumeroInventaire { get; set; }
		public string DescriptionArticle { get; set; } //nous servira pour le mobile
		/// <summary>
		/// The quantity to return and the quantity actually returned are kept in separate fields.
		/// </summary>
		public decimal QuantiteARetourner { get; set; }
		public decimal QuantiteRetournee { get; set; }
		public string Destinataire { get; set; } //nous servira pour le mobile
		public int? DestinataireId { get; set; }
	}
}
