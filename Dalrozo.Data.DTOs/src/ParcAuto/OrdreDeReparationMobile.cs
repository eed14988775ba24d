/*
 * Repair order for mobile use, mapped from OrdreDeReparation. It adds subject, description, dates,
 * a Compteur, service, activity nature and vehicles to the hours, state and attachments of
 * BonHeureMobile.
 */
using Dalrozo.Data.Models.Interventions;
using Dalrozo.Data.Models.Ressources;
using Dalrozo.Data.Models.References;
using System;
using System.Collections.Generic;
using Dalrozo.Data.DTOs.Interventions;
using Dalrozo.Data.DTOs.Patrimoine;

namespace Dalrozo.Data.DTOs.ParcAuto
{
    [AutoMapper(typeof(Models.ParcAuto.OrdreDeReparation))]
    public class OrdreDeReparationMobile : BonHeureMobile
    {
        public string Objet { get; set; }

        public string Description { get; set; }

        public DateTime DateOR { get; set; }

        public DateTime? DateProgrammee { get; set; }

        public DateTime? DateProgrammeeFin { get; set; }

        public Tiers ServiceExecutant { get; set; }
        /// <summary>
        /// Non-nullable, unlike in TacheOdataDTO, so an unset value is 0 rather than null.
        /// </summary>
        public int ServiceExecutantId { get; set; }

        public int Compteur { get; set; }

        //Maitre d'oeuvre
        public int? MaitreDOeuvreId { get; set; }

        //Nature d'activité
        public int? NatureActiviteId { get; set; }

        public NatureActivite NatureActivite { get; set; }

        //Vehicule 
        public int VehiculeId { get; set; }
        /// <summary>
        /// Holds vehicles as InterventionPatrimoineMobile entries, separate from the single
        /// VehiculeId.
        /// </summary>
        public virtual ICollection<InterventionPatrimoineMobile> Vehicules { get; set; }

        
    }
}
