using System;
using System.Collections.Generic;
using Dalrozo.Data.Models.Magasins;
using Dalrozo.Data.Models.References;
using AutoMapper;

namespace Dalrozo.Data.DTOs.Magasins
{
	/// <summary>
	/// DTO Concord Bordereau de livraison/retour complet
	/// Contient la liste des items du bordereau (a livrer + a retourner)
	/// </summary>
	[AutoMapper(typeof(BordereauLivraison))]
	public class BordereauLivraisonCB : NumberDTO
	{
		/// <summary>
		/// Tournee is the domain entity itself, not a DTO, so its whole graph is serialized when
		/// loaded.
		/// </summary>
		public int? TourneeId { get; set; }
		public Tournee Tournee { get; set; }
		public DateTime? DateTourneePrevue { get; set; }
		public int? LivreurId { get; set; }

		/// <summary>
		/// Items to deliver and items to return are separate collections with separate line types.
		/// </summary>
		public ICollection<BordereauLivraisonLigneCB> Lignes { get; set; }
		public ICollection<BordereauLivLigneRetourCB> Retours { get; set; }
	}
}
