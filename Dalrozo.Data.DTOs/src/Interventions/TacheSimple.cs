/*
 * Flat DTO for a Tache. Unlike TacheMobile it is concrete, holds TypeTache as a settable value,
 * adds EtatTravaux and keeps only ids instead of navigation objects.
 */
using System;
using Dalrozo.Data.Models.Commun;
using Dalrozo.Data.Models.Interventions;

namespace Dalrozo.Data.DTOs.Interventions
{
	/// <summary>
	/// DTO Concord de Tache.
	/// </summary>
	[AutoMapper(typeof(Tache))]
	public class TacheSimple:NumberDTO
    {
		public int? ServiceExecutantId { get; set; }
        public TypeTache TypeTache { get; set; }
        public int? TypeActiviteId { get; set; }
        public int? NatureActiviteId { get; set; }
        public EtatTravaux EtatTravaux { get; set; }
        public string Objet { get; set; }
        public string Observations { get; set; }
        public DateTime Date { get; set; }
   }
}
