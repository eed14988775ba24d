using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using Dalrozo.Data.Models.Commun;
using Dalrozo.Data.Models.Ressources;
using System;

namespace Dalrozo.Data.Models.Achats
{
    /// <summary>
    /// Commandes et BC
    /// </summary>
    public class Commande : BonEntity
    {
        /// <summary>
        /// Date de la commande
        /// </summary>
        public DateTime DateCommande { get; set; }

        /// <summary>
        /// Numéro O.S. (Ordre de Service)
        /// </summary>
        public string NumeroOS { get; set; }

        /// <summary>
        /// Etat de la Commande
        /// </summary>
        public EtatCommande EtatCommande { get; set; }

        /// <summary>
        /// Etat du transfert en compta de la commande
        /// </summary>
        public EtatTransfert EtatTransfertCompta { get; set; }

        /// <summary>
        /// Etat de la livraison de la commande
        /// </summary>
        public EtatLivraison EtatLivraison { get; set; }

        /// <summary>
        /// Commentaires concernant le transfert
        /// </summary>
        public string CommentairesTransfert { get; set; }

        /// <summary>
        /// Date de transfert
        /// </summary>
        public DateTime? DateDeTransfert { get; set; }

        /// <summary>
        /// Numéro de la commande dans la compta
        /// </summary>
        public string NumeroCommandeCompta { get; set; }

        /// <summary>
        /// Numéro d'engagement (saisie de compta)
        /// </summary>
        public string NumeroEngagement { get; set; }

        /// <summary>
        /// Lignes de la commande
        /// </summary>
        public virtual ICollection<CommandeLigne> Lignes { get; set; }

        /// <summary>
        /// Montant de la livraison HT (Calculé)
        /// </summary>
        public decimal MontantLivreHT { get; set; }

        /// <summary>
        /// Montant de la livraison TTC (Calculé)
        /// </summary>
        public decimal MontantLivreTTC { get; set; }
        
        /// <summary>
        /// Clé du fournisseur
        /// </summary>
        public int? FournisseurId { get; set; }

        /// <summary>
        /// Fournisseur
        /// </summary>
        public virtual Fournisseur Fournisseur { get; set; }

        /// <summary>
        /// Remise globale
        /// </summary>
        public decimal RemiseGlobale { get; set; }
        
        /// <summary>
        /// Date de visa du gestionnaire de crédit
        /// </summary>
        public DateTime? DateVisaGF { get; set; }

        /// <summary>
        /// Signataire du gestionnaire de crédit
        /// </summary>
        public string SignataireGF { get; set; }

        /// <summary>
        /// Clé du devis
        /// </summary>
        public int? DevisId { get; set; }
        
        /// <summary>
        /// Marché à l'exercice
        /// </summary>
        public int? MarcheExerciceId { get; set; }

        /// <summary>
        /// Marché exercice
        /// </summary>
        public virtual MarcheExercice MarcheExercice { get; set; }
    }
}
