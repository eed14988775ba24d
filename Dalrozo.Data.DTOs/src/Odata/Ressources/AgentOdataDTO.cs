/*
 * Extends the shared TiersOdataDTO with agent data: hourly rate, qualification and category ids,
 * allowances, and hiring, contract and departure dates. QualificationId is required while
 * CategorieId is optional, and the three employment dates are nullable, so a missing date stays
 * null. The Qualification navigation can be sent alongside its id.
 */
using Dalrozo.Data.Models.Ressources;
using AutoMapper;
using System;

namespace Dalrozo.Data.DTOs.Odata.Ressources
{
    [AutoMapper(typeof(Agent))]
    public class AgentOdataDTO : TiersOdataDTO
    {
        public decimal TauxHoraire { get; set; }
        public int QualificationId { get; set; }
        public int? CategorieId { get; set; }
        public string Specialite { get; set; }
        public string Indice { get; set; }
        public decimal DroitHabillement { get; set; }
        public decimal DroitOutillage { get; set; }
        public decimal DroitMateriel { get; set; }
        public DateTime? DateEmbauche { get; set; }
        public DateTime? DateContrat { get; set; }
        public DateTime? DateDepart { get; set; }
        public string MotifDepart { get; set; }
        public string Observations { get; set; }
        public DateTime UpsizeTs { get; set; }
        public virtual QualificationOdataDTO Qualification { get; set; }
    }
}
