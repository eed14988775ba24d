/*
 * Intervention request DTO mapped from the Intervention model, exposing number, subject,
 * description, place, request date, the two status enums and optional coordinates under French
 * display labels. Related data comes through navigation properties: the activity nature, the
 * requesting third party and the linked equipment records.
 */
using Dalrozo.Data.DTOs.Odata.Patrimoine;
using Dalrozo.Data.DTOs.Odata.Reference;
using Dalrozo.Data.DTOs.Odata.Ressources;
using Dalrozo.Data.Models.Commun;
using AutoMapper;
using System;
using System.Collections.Generic;

namespace Dalrozo.Data.DTOs.Odata.Intervention
{
    [AutoMapper(typeof(Dalrozo.Data.Models.Interventions.Intervention))]
    public class InterventionOdataDTO : DTO
    {
        [Odata("Numéro d'intervention")]
        public string Numero { get; set; }

        [Odata("Objet")]
        public string Objet { get; set; }

        [Odata("Description")]
        public string Description { get; set; }

        [Odata("Lieu")]
        public string Lieu { get; set; }

        [Odata("Date de la demande")]
        public DateTime DateDeLaDemande { get; set; }

        public virtual NatureActiviteOdataDTO NatureActivite { get; set; }

        /// <summary>
        /// Plain label carried next to NatureActivite; this one has a display label while the
        /// navigation property has none.
        /// </summary>
        [Odata("Nature d'activité")]
        public string NatureActiviteLibelle { get; set; }
        public virtual TiersOdataDTO TiersDemandeur { get; set; }

        [Odata("Etat des travaux")]
        public EtatTravaux EtatTravaux { get; set; }

        [Odata("Etat demande")]
        public EtatDemande EtatDemande { get; set; }

        /// <summary>
        /// CoordonneeX is labelled as longitude and CoordonneeY as latitude.
        /// </summary>
        [Odata("Longitude")]
        public decimal? CoordonneeX { get; set; }

        [Odata("Lattitude")]
        public decimal? CoordonneeY { get; set; }

        public ICollection<InterventionPatrimoineOdataDTO> Equipements { get; set; }
    }
}
