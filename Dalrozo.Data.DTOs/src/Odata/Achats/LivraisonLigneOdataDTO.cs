/*
 * Three layered OData DTOs for a delivery line. The base type holds the ids, the order line and
 * the labelled delivered quantity, and the full type adds the delivery and the order ventilation
 * line. The base and full types map to LivraisonLigne.
 */
using Dalrozo.Data.Models.Ressources;
using Dalrozo.Data.Models.Budget;
using Dalrozo.Data.Models.Achats;
using Dalrozo.Data.Models.Patrimoine;
using Dalrozo.Data.Models.Comptabilite;
using Dalrozo.Data.DTOs.Odata.Stock;
using Dalrozo.Data.DTOs.Odata.Ressources;
using Dalrozo.Data.DTOs.Odata.Patrimoine;
using AutoMapper;
using Dalrozo.Data.Models.References;

namespace Dalrozo.Data.DTOs.Odata.Achats
{
	[AutoMapper(typeof(LivraisonLigne))]
	public class LivraisonLigneBaseOdataDTO : DTO
	{
		public int BonDeLivraisonId { get; set; }

		public int CommandeVentilLigneId { get; set; }
		public int CommandeLigneId { get; set; }

		public virtual CommandeLigneOdataDTO CommandeLigne { get; set; }

		public int? DemandeFournitureLigneId { get; set; }
		public virtual DemandeFournitureLigneSimpleOdataDTO DemandeFournitureLigne { get; set; }

		[Odata("Quantité livrée")]
		public decimal QteLivree { get; set; }
	}

	/// <summary>
	/// This type adds no member and gives the base fields a separate type name without an
	/// AutoMapper attribute.
	/// </summary>
	public class LivraisonLigneSimpleOdataDTO : LivraisonLigneBaseOdataDTO
	{

	}

	[AutoMapper(typeof(LivraisonLigne))]
	public class LivraisonLigneOdataDTO : LivraisonLigneSimpleOdataDTO
	{
		public virtual LivraisonOdataDTO BonDeLivraison { get; set; }

		public virtual CommandeVentilLigneSimpleOdataDTO CommandeVentilLigne { get; set; }
	}
}
