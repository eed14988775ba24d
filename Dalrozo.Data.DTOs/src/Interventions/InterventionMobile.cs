/*
 * Mobile form of an intervention, mapped from Interventions.Intervention and built on
 * BonEtatTravauxDTO. It carries the request details, optional nature of activity, project,
 * coordinates and two parties. Equipment is held as InterventionPatrimoineMobile entries.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using Dalrozo.Data.Models.References;
using Dalrozo.Data.Models.Ressources;
using AutoMapper;

namespace Dalrozo.Data.DTOs.Interventions
{
    [AutoMapper(typeof(Models.Interventions.Intervention))]
    public class InterventionMobile: BonEtatTravauxDTO
    {
        public string Objet { get; set; }
        public string Description { get; set; }
        public string Lieu { get; set; }
        public DateTime DateDeLaDemande { get; set; }
        /// <summary>
        /// NatureActivite travels both as a nullable key and as the entity. TiersDemandeur and
        /// TiersGestionnaire follow the same pattern.
        /// </summary>
        public int? NatureActiviteId { get; set; }
        public NatureActivite NatureActivite { get; set; }
        public ICollection<InterventionPatrimoineMobile> Equipements { get; set; }
        public int? TiersDemandeurId { get; set; }
        public virtual Tiers TiersDemandeur { get; set; }
        /// <summary>
        /// The two coordinates are independently nullable.
        /// </summary>
        public decimal? CoordonneeX { get; set; }
        public decimal? CoordonneeY { get; set; }
        public int? ProjetId { get; set; }
        /// <summary>
        /// Demandeur is free text capped at 50 characters and is separate from TiersDemandeurId.
        /// </summary>
        [MaxLength(50)]
        public string Demandeur { get; set; }
        public int? TiersGestionnaireId { get; set; }
        public virtual Tiers TiersGestionnaire { get; set; }
    }
}
