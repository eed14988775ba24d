/*
 * Describes a BonDeSortie stock-exit slip for OData: its date, the requesting third party and the
 * record it serves. It may point to a work order, a repair order, a task, a supply request or a
 * loan slip. Every link is nullable, and each of them except the supply request pairs its id with
 * a navigation object.
 */
using Dalrozo.Data.DTOs.Odata.Intervention;
using Dalrozo.Data.DTOs.Odata.ParcAuto;
using Dalrozo.Data.DTOs.Odata.Prêts;
using Dalrozo.Data.DTOs.Odata.Ressources;
using Dalrozo.Data.Models.Interventions;
using Dalrozo.Data.Models.Magasins;
using AutoMapper;
using System;

namespace Dalrozo.Data.DTOs.Odata.Stock
{
    [AutoMapper(typeof(BonDeSortie))]
    public class BonDeSortieOdataDTO : DTO
    {
        public DateTime DateSortie { get; set; }

        public int? TiersDemandeurId { get; set; }
        public virtual TiersOdataDTO TiersDemandeur { get; set; }

        public int? BonDeTravauxId { get; set; }
        public virtual BonDeTravauxOdataDTO BonDeTravaux { get; set; }

        public int? OrdreDeReparationId { get; set; }
        public virtual OrdreDeReparationOdataDTO OrdreDeReparation { get; set; }

        public int? TacheId { get; set; }
        public virtual TacheOdataDTO Tache { get; set; }

        public int? DemandeDeFournitureId { get; set; }

        public int? BonDePretId { get; set; }
        public virtual BonDePretOdataDTO BonDePret { get; set; }
    }
}
