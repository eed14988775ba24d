/*
 * OData DTO for a supplier invoice with no AutoMapper attribute. It exposes dates, the supplier's
 * invoice number, author, invoice and accounting states, total including tax, mandate number and
 * type under Odata labels, with the supplier and the lines nested.
 */
using System;
using System.Collections.Generic;
using Dalrozo.Data.Models.Achats;
using Dalrozo.Data.Models.Ressources;
using Dalrozo.Data.Models.Commun;
using Dalrozo.Data.DTOs.Odata.Ressources;
using Dalrozo.Data.DTOs.Odata.Patrimoine;

namespace Dalrozo.Data.DTOs.Odata.Achats
{
	public class FactureOdataDTO : DTO
	{
		[Odata("Date de la facture")]
		public DateTime DateFacture { get; set; }

		[Odata("Date de réception")]
		public DateTime? DateReception { get; set; }

		[Odata("Numéro facture fournisseur")]
		public string NumeroFactureFournisseur { get; set; }

		[Odata("Auteur")]
		public string Auteur { get; set; }

		[Odata("Etat de la facture")]
		public EtatFacture EtatFacture { get; set; }

		[Odata("Etat Comptable")]
		public EtatComptableDalrozo EtatComptable { get; set; }

		/// <summary>
		/// FournisseurNom gives the supplier as labelled text, while Fournisseur holds the full
		/// nested supplier DTO without a label.
		/// </summary>
		[Odata("Fournisseur")]
		public string FournisseurNom { get; set; }
		public virtual FournisseurOdataDTO Fournisseur { get; set; }

		[Odata("Montnta facturé TTC")]
		public decimal? MontantTTCFacture { get; set; }

		[Odata("Numéro de mandat")]
		public string NumeroDeMandat { get; set; }

		[Odata("Type de facture")]
		public TypeFacture TypeDeFacture { get; set; }
		public virtual ICollection<FactureLigneOdataDTO> Lignes { get; set; }
	}
}
