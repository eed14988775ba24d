/*
 * Describes a DiversFourniture line for OData: a label, a date, a quantity and a unit amount
 * before tax. It may hang off a work order, a repair order or a task, and each of those three
 * links is a nullable id paired with a navigation object.
 */
using Dalrozo.Data.DTOs.Odata.ParcAuto;
using Dalrozo.Data.DTOs.Odata.Patrimoine;
using Dalrozo.Data.Models.Interventions;
using AutoMapper;
using System;

namespace Dalrozo.Data.DTOs.Odata.Intervention
{
    [AutoMapper(typeof(DiversFourniture))]
    public class DiversFournitureOdataDTO : DTO
    {
        [Odata("Libellé")]
        public string Libelle { get; set; }
        [Odata("Date")]
        public DateTime DateFourniture { get; set; }
        [Odata("Quantité")]
        public decimal Quantite { get; set; }
        [Odata("Montant unitaire HT")]
        public decimal MontantUnitaireHT { get; set; }

        public int? BonDeTravauxId { get; set; }
        public virtual BonDeTravauxOdataDTO BonDeTravaux { get; set; }

        public int? OrdreDeReparationId { get; set; }
        public virtual OrdreDeReparationOdataDTO OrdreDeReparation { get; set; }

        public int? TacheId { get; set; }
        public virtual TacheOdataDTO Tache { get; set; }
    }
}
