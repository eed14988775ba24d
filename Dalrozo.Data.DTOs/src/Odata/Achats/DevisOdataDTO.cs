/*
 * OData DTO for a quote, built on BonDTO. It exposes the quote's type, dates, state, subject,
 * description, durations and prices under the display labels of its Odata attributes. The
 * supplier, the manager and the quote lines are nested OData DTOs, and properties without an Odata
 * attribute, such as the ids and nested objects, have no label.
 */
using System;
using Newtonsoft.Json;
using System.Collections.Generic;

using Dalrozo.Data.Models.Commun;
using Dalrozo.Data.Models.Ressources;
using Dalrozo.Data.Models.Achats;
using Dalrozo.Data.DTOs.Odata.Ressources;
using Dalrozo.Data.DTOs.Odata.Patrimoine;

using AutoMapper;


namespace Dalrozo.Data.DTOs.Odata.Achats
{
    public class DevisOdataDTO : BonDTO
    {
        /// <summary>
        /// Optional id of a quote request.
        /// </summary>
        public int? Demande_Devis_Id { get; set; }

        [Odata("Type de devis")]
        public eTypeDevis Type_De_Devis { get; set; }

        public int? FournisseurId { get; set; }
        public FournisseurOdataDTO Fournisseur { get; set; }

        [Odata( "Date du devis")]
        public DateTime Date_Devis { get; set; }

        [Odata("Date de la réponse")]
        public DateTime? Date_Reponse { get; set; }

        [Odata("Date décision")]
        public DateTime? Date_Décision { get; set; }

        [Odata("Etat du devis")]
        public EtatDevis Etat_Devis { get; set; }

        [Odata("Objet")]
        public string Objet { get; set; }

        [Odata("Déscription des travaux")]
        public string Description_Des_Travaux { get; set; }

        [Odata("Commentaire décision")]
        public string Commentaire_Decision { get; set; }

        [Odata("Date de début souhaitée")]
        public DateTime? Date_Debut_Souhaitee { get; set; }

        [Odata("Date de début prévue")]
        public DateTime? Date_Debut_Prevu { get; set; }

        /// <summary>
        /// Each duration is a bare number whose unit comes from the eTypeDeDuree property that
        /// follows it, and both are nullable, so either one can be absent.
        /// </summary>
        [Odata("Durée souhiatée")]
        public int? Duree_Souhaitee { get; set; }

        [Odata("Type de durée souhaitée")]
        public eTypeDeDuree? Type_De_Duree_Souhaitee { get; set; }

        [Odata("Durée prévue")]
        public int? Duree_Prevu { get; set; }

        [Odata("Type de durée prévue")]
        public eTypeDeDuree? Type_Duree_Prevu { get; set; }

        /// <summary>
        /// Both prices exclude tax and are nullable.
        /// </summary>
        [Odata("Prix HT souhaité")]
        public decimal? Prix_HT_Souhaitee { get; set; }

        [Odata("Prix HT Total")]
        public decimal? Prix_HT_Total { get; set; }

        public int? GestionnaireID { get; set; }
        public TiersOdataDTO Gestionnaire { get; set; }

        [Odata("Auteur")]
        public string Auteur { get; set; }

        public ICollection<DevisLigneOdataDTO> Lignes { get; set; }
    }
}
