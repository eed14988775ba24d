using Dalrozo.Data.Models.Budget;
using Dalrozo.Data.Models.Ressources;
using Dalrozo.Data.Models.Patrimoine;
using Dalrozo.Data.Models.Commun;
using Dalrozo.Data.Models.Comptabilite;
using Dalrozo.Data.Models.References;
using Dalrozo.Data.DTOs.Odata.Patrimoine;
using AutoMapper;

namespace Dalrozo.Data.DTOs.Odata.Achats
{
	/// <summary>
	/// DTO pour afficher la nomenclature dans les marchés, devis, commande et factures.
	/// </summary>
	[AutoMapper(typeof(Nomenclature))]
	public class NomenclatureOdataDTO : DTO
	{
		/// <summary>
		/// Only number and label are exposed, so this can be embedded in many parents cheaply.
		/// </summary>
		[Odata("Numéro")]
		public string Numero { get; set; }

		[Odata("Libellé")]
		public string Libelle { get; set; }
	}
}
