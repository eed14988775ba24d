/*
 * Mobile header DTO for a DemandeFourniture, built on NumberDTO with no AutoMapper attribute. Its
 * validation attributes require the request date, the request and work states and TypeVentil, and
 * limit Objet to 100 characters and Demandeur to 255.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Collections.Generic;
using Dalrozo.Data.Models.Commun;
using Dalrozo.Data.Models.Magasins;
using Dalrozo.Data.Models.Ressources;
using Dalrozo.Data.Models.Patrimoine;
using Dalrozo.Data.Models.Budget;

namespace Dalrozo.Data.DTOs.Magasins
{
	/// <summary>
	/// DTO Mobile pour les entetes de DemandeFourniture.
	/// </summary>
	public class DemandeFournitureMobile : NumberDTO
	{
		[Required]
		public DateTime DateDemande { get; set; }

		[MaxLength(100)]
		public string Objet { get; set; }

		[Required]
		public EtatDemande EtatDemande { get; set; }

		[Required]
		public EtatTravaux EtatTravaux { get; set; }

		[Required]
		public TypeVentil TypeVentil { get; set; }
		public int? PrioriteId { get; set; }
		public int? TiersDemandeurId { get; set; }
		public int? ServiceGestionnaireId { get; set; }
		/// <summary>
		/// A request can point to a BonDeTravaux or an OrdreDeReparation, and both links are
		/// optional.
		/// </summary>
		public int? BonDeTravauxId { get; set; }
		public int? OrdreDeReparationId { get; set; }

		public TypePatrimoine? TypePatrimone { get; set; }
		public int? PatrimoineId { get; set; }
		public int? MagasinId { get; set; }

		[MaxLength(255)]
		public string Demandeur { get; set; }

		public DateTime? DateSouhaitee { get; set; }
		/// <summary>
		/// Attachments travel as PieceJointe model objects, not as DTOs.
		/// </summary>
		public ICollection<PieceJointe> PiecesJointes { get; set; }
	}
}
