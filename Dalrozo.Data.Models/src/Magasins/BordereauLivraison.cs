/*
 * Models a delivery note: its state, planned round and dates, the staff involved (held by key
 * only), and its lines split into order, issue, transfer and return collections.
 */
using Dalrozo.Data.Models.Achats;
using Dalrozo.Data.Models.Commun;
using Dalrozo.Data.Models.References;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Dalrozo.Data.Models.Magasins
{
    public class BordereauLivraison : NumberEntity
    {
        #region Proprietes

        public EtatLivraison? EtatLivraison { get; set; }
        public int? GestionnaireId { get; set; }
        public int? TourneeId { get; set; }
        public virtual Tournee Tournee { get; set; }
        public DateTime? DateTourneePrevue { get; set; }
        public DateTime? DateBon { get; set; }
        public DateTime? DateReelleLivraison { get; set; }
        public EtatTravaux EtatTravaux { get; set; }
        public int? MagasinierId { get; set; }
        public int? MagasinOrigineId { get; set; } 
        public int? LivreurId { get; set; }
        public virtual ICollection<BordereauLivLigneDeCommande> LignesDeCommande { get; set; }
        public virtual ICollection<BordereauLivLigneSortie> LignesSortie { get; set; }
        public virtual ICollection<BordereauLivLigneTransfert> LignesTransfert { get; set; }
        public virtual ICollection<BordereauLivLigneRetour> Retours { get; set; }
        #endregion


        /// <summary>
        /// Merges the order, issue and transfer lines into one sequence of the base line type;
        /// returns are not included. Cast sets the element type so the other two collections can be
        /// unioned in, and Union drops duplicates. All three collections must be non-null.
        /// </summary>
        public IEnumerable<BordereauLivraisonLigne> Lignes => LignesDeCommande.Cast<BordereauLivraisonLigne>().Union(LignesSortie).Union(LignesTransfert);
    }
}
