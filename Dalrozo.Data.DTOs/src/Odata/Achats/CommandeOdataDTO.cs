/*
 * Describes a supplier order for OData: order date and number, order, accounting and delivery
 * states, accounting transfer details, delivered amounts, supplier and global discount. It extends
 * BonOdata, so the order number comes from the inherited Numero, and it is mapped from the
 * Commande model. Its lines are CommandeLigneOdataDTO items that carry their own prices, rates and
 * allocation rows.
 */
using System;
using System.Collections.Generic;

using AutoMapper;

using Dalrozo.Data.DTOs.Odata.Commun;
using Dalrozo.Data.DTOs.Odata.Patrimoine;
using Dalrozo.Data.DTOs.Odata.Ressources;
using Dalrozo.Data.Models.Achats;

namespace Dalrozo.Data.DTOs.Odata.Achats
{
    [AutoMapper(typeof(Commande))]
    public class CommandeOdataDTO : BonOdata
    {
        [Odata("Date de commande")]
        public DateTime DateCommande { get; set; }

        [Odata("Numéro d'OS")]
        public string NumeroOS { get; set; }

        [Odata("Etat de la commande")]
        public EtatCommande EtatCommande { get; set; }

        [Odata("Etat comptable")]
        public EtatTransfert EtatTransfertCompta { get; set; }

        [Odata("Etat de livraison")]
        public EtatLivraison EtatLivraison { get; set; }

        [Odata("Commentaire transfert comptable")]
        public string CommentairesTransfert { get; set; }

        [Odata("Date de transfert à la comptabilité")]
        public DateTime? DateDeTransfert { get; set; }

        [Odata("Numéro de commande comptabilité")]
        public string NumeroCommandeCompta { get; set; }

        [Odata("Numéro d'engagement comptabilité")]
        public string NumeroEngagement { get; set; }

        /// <summary>
        /// Each line holds CommandeId back to this order; its line-level Remise is kept apart from
        /// the order-wide RemiseGlobale below.
        /// </summary>
        public ICollection<CommandeLigneOdataDTO> Lignes { get; set; }

        [Odata("Montant livré HT")]
        public decimal MontantLivreHT { get; set; }

        [Odata("Montant livré TTC")]
        public decimal MontantLivreTTC { get; set; }

        public int? FournisseurId { get; set; }

        public virtual FournisseurOdataDTO Fournisseur { get; set; }

        [Odata("Taux de remise globale")]
        public decimal RemiseGlobale { get; set; }

        [Odata("Date de visa GF")]
        public DateTime? DateVisaGF { get; set; }

        [Odata("Signataire de la GF")]
        public string SignataireGF { get; set; }

        /// <summary>
        /// Optional link to a quote; null when the order has none.
        /// </summary>
        public int? DevisId { get; set; }
    }
}
