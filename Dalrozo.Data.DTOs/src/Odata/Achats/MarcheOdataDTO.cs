/*
 * OData DTOs for a Marche and its MarcheExercice entries, each mapped through an AutoMapper
 * attribute. The contract carries labelled dates, a description and a lot number, with the
 * collectivite, the supplier and its MarcheExercice collection as nested DTOs.
 */
using System;
using System.Collections.Generic;
using Dalrozo.Data.Models.Achats;
using Dalrozo.Data.Models.Ressources;
using Dalrozo.Data.Models.Budget;
using Dalrozo.Data.Models.Patrimoine;
using Dalrozo.Data.Models.Commun;
using Dalrozo.Data.Models.References;
using Dalrozo.Data.DTOs.Odata.Ressources;
using Dalrozo.Data.DTOs.Odata.Patrimoine;
using Newtonsoft.Json;
using AutoMapper;

namespace Dalrozo.Data.DTOs.Odata.Achats
{
	[AutoMapper(typeof(Marche))]
	public class MarcheOdataDTO : NumberDTO
	{
		[Odata("Date de début")]
		public DateTime? DateDebut { get; set; }

		[Odata("Date de fin")]
		public DateTime? DateFin { get; set; }

		/// <summary>
		/// Only the notification date is required, while the start, end and closing dates are
		/// nullable.
		/// </summary>
		[Odata("Date de notification")]
		public DateTime DateDeNotification { get; set; }

		[Odata("Date de clôture")]
		public DateTime? DateDeCloture { get; set; }

		[Odata("Description")]
		public string Description { get; set; }

		[Odata("Numéro de lot")]
		public string NumeroDeLot { get; set; }

		public int CollectiviteId { get; set; }
		public virtual CollectiviteOdataDTO Collectivite { get; set; }

		public int FournisseurId { get; set; }
		public virtual FournisseurOdataDTO Fournisseur { get; set; }

		public int? ServiceGestionnaireId { get; set; }

		/// <summary>
		/// The collection is named MarcheExercice but holds MarcheRepartitionOdataDTO items, and
		/// those items map to MarcheExercice.
		/// </summary>
		public virtual ICollection<MarcheRepartitionOdataDTO> MarcheExercice { get; set; }
	}
    
    [AutoMapper(typeof(MarcheExercice))]
	public class MarcheRepartitionOdataDTO : DTO
	{
		[Odata("Date de début")]
		public DateTime DateDebut { get; set; }

		[Odata("Date de fin")]
		public DateTime DateFin { get; set; }

		[Odata("En cours")]
		public bool EnCours { get; set; }

		public int MarcheId { get; set; }

		/// <summary>
		/// Each entry has its own supplier id, which is separate from the contract's FournisseurId.
		/// </summary>
		public int FournisseurId { get; set; }
		public virtual FournisseurOdataDTO Fournisseur { get; set; }
	}
}
