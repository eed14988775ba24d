/*
 * Represents a request for quotes: request date and state, subject, work description, desired
 * start, duration and price excluding tax, managing third party and author. It derives from
 * NumberDTO and carries no AutoMapper attribute. Lignes lists the requested items and Devis holds
 * the DevisOdataDTO quotes tied to the request.
 */
using System;
using System.Collections.Generic;

using Dalrozo.Data.DTOs.Odata.Commun;
using Dalrozo.Data.DTOs.Odata.Patrimoine;
using Dalrozo.Data.DTOs.Odata.Ressources;
using Dalrozo.Data.Models.Commun;

namespace Dalrozo.Data.DTOs.Odata.Achats
{
    public class DemandeDeDevisOdataDTO : NumberDTO
    {
        #region Properties
        public short code_type_devis { get; set; }

        [Odata("Date de la demande")]
        public DateTime date_demande { get; set; }

        [Odata("Etat de la demande")]
        public EtatDemande code_etat_dde { get; set; }

        public int code_type_ventil { get; set; }

        /// <summary>
        /// Optional ids of what the request is raised for; any of them may be null.
        /// </summary>
        public int? MagasinId { get; set; }

        public int? InterventionId { get; set; }

        public int? OrId { get; set; }

        public int? TiersDemandeurId { get; set; }

        public int? DfoID { get; set; }

        public int? BonDeTravauxID { get; set; }

        [Odata("Objet")]
        public string objet { get; set; }

        [Odata("Description des travaux")]
        public string descriptions_des_travaux { get; set; }

        [Odata("Date de début souhaitée")]
        public DateTime? Date_Debut_Souhaitee { get; set; }

        /// <summary>
        /// Duree_souhaitee is only a count; Type_Duree_Souhaitee gives its unit, so the two are
        /// read together.
        /// </summary>
        [Odata("Durée souhaitée")]
        public int? Duree_souhaitee { get; set; }

        [Odata("Type de durée souhaitée")]
        public eTypeDeDuree Type_Duree_Souhaitee { get; set; }

        /// <summary>
        /// Nullable, so a request can leave the desired price unset.
        /// </summary>
        [Odata("Prix HT souhaité")]
        public decimal? Prix_HT_Souhaitee { get; set; }

        public int? TiersGestionnaireId { get; set; }

        public TiersOdataDTO TiersGestionnaire { get; set; }

        [Odata("Auteur")]
        public string Auteur { get; set; }

        public ICollection<DevisOdataDTO> Devis { get; set; }

        public ICollection<DemandeDeDevisLigneOdataDTO> Lignes { get; set; }

        #endregion
    }
}
