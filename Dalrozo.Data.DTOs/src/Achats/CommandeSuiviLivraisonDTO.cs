/*
 * Shapes a purchase order for delivery tracking. CommandeSuiviLivraisonDTO carries order-level
 * data and is mapped from Commande. It holds a collection of CommandeLigneSuiviLivraisonDTO lines,
 * and each line holds its SuiviLivraisonLigneDTO delivery records. Lignes and Fournisseur are each
 * tagged with a named resolver interface.
 */
using System;
using System.Collections.Generic;
using AutoMapper;
using Dalrozo.Data.Models.Achats;

namespace Dalrozo.Data.DTOs.Achats
{
    [AutoMapper(typeof(Commande))]
    public class CommandeSuiviLivraisonDTO : BonDTO
    {
        public DateTime DateCommande { get; set; }
        public string NumeroOS { get; set; }
        public EtatLivraison EtatLivraison { get; set; }
        public string NumeroCommandeCompta { get; set; }
        public string NumeroEngagement { get; set; }
        /// <summary>
        /// The attribute names the resolver interface tied to this collection.
        /// </summary>
        [AutoMapperValueResolver(typeof(ICommandeLigneSuiviLivraisonValueResolver))]
        public virtual ICollection<CommandeLigneSuiviLivraisonDTO> Lignes { get; set; }
        public decimal MontantLivreHT { get; set; }
        public decimal MontantLivreTTC { get; set; }
        /// <summary>
        /// Fournisseur is a plain string, and its attribute names the resolver tied to it.
        /// </summary>
        [AutoMapperValueResolver(typeof(INomFournisseurCommandeSuiviLivraisonValueResolver))]
        public string Fournisseur { get; set; }
    }
    /// <summary>
    /// One ordered item, with its amounts, ordered and delivered quantities, and the deliveries
    /// listed in LivraisonLignes.
    /// </summary>
    public class CommandeLigneSuiviLivraisonDTO
    {
        public string Designation { get; set; }
        public string ReferenceFournisseur { get; set; }
        public string Nomenclature { get; set; }
        public string Imputation { get; set; }
        public decimal MontantHT { get; set; }
        public decimal MontantRemise { get; set; }
        public decimal MontantTVA { get; set; }
        public decimal QuantiteCommandee { get; set; }
        public decimal QuantiteLivree { get; set; }
        public virtual ICollection<SuiviLivraisonLigneDTO> LivraisonLignes { get; set; }
    }
    /// <summary>
    /// One delivery for an order line: the quantity, the date and NumeroBLFournisseur.
    /// </summary>
    public class SuiviLivraisonLigneDTO
    {
        public decimal QuantiteLivree { get; set; }
        public DateTime DateDeLivraison { get; set; }
        public string NumeroBLFournisseur { get; set; }
    }
}
