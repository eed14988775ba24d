/*
 * Task shape for OData, mapped from Tache. It pairs each reference id with a navigation object:
 * ServiceExecutant, TypeActivite and NatureActivite, and all three ids are nullable. Only Date,
 * Observations and Objet carry an Odata attribute, each naming its own property, and Equipements
 * lists the linked entries.
 */
using System;
using System.Collections.Generic;
using Dalrozo.Data.DTOs;
using Dalrozo.Data.DTOs.Odata.Reference;
using Dalrozo.Data.DTOs.Odata.Ressources;
using Dalrozo.Data.DTOs.Odata.Patrimoine;
using Dalrozo.Data.DTOs.Odata.Commun;

namespace Dalrozo.Data.Models.Interventions
{
    [AutoMapper(typeof(Models.Interventions.Tache))]
    public class TacheOdataDTO : BonHeureEntityOdataDTO
    {
       
        //Service executant
        public int? ServiceExecutantId { get; set; }

        /// <summary>
        /// Separate from ServiceExecutantId: both are plain properties, so setting one leaves the
        /// other unchanged.
        /// </summary>
        public virtual TiersOdataDTO ServiceExecutant { get; set; }

        /// <summary>
        /// Assigned by the mapper from the source task's type.
        /// </summary>
        public Models.Interventions.TypeTache TypeTache { get; set; }

        //Type d'activité
        public int? TypeActiviteId { get; set; }

        public virtual TypeActiviteOdataDTO TypeActivite { get; set; }

        //Nature d'activité
        public int? NatureActiviteId { get; set; }

        public virtual NatureActiviteOdataDTO NatureActivite { get; set; }

        [Odata("Date")]
        public DateTime Date { get; set; }

        [Odata("Observations")]
        public string Observations { get; set; }

        [Odata("Objet")]
        public string Objet { get; set; }


        //Equipements
        public virtual ICollection<InterventionPatrimoineOdataDTO> Equipements { get; set; }

    }
}
