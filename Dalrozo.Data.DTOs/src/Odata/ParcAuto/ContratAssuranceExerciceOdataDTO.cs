/*
 * Carries one financial year of an insurance contract to the OData layer: the year, its premium,
 * point value and notes.
 */
using Dalrozo.Data.DTOs.Odata.Patrimoine;
using Dalrozo.Data.Models.ParcAuto;
using AutoMapper;

namespace Dalrozo.Data.DTOs.Odata.ParcAuto
{
    [AutoMapper(typeof(ContratAssuranceExercice))]
    public class ContratAssuranceExerciceOdataDTO : Dalrozo.Data.DTOs.DTO
    {
        /// <summary>
        /// The year is a plain int and has no date part.
        /// </summary>
        [Odata("Exercice")]
        public int exercice { get; set; }

        [Odata("Montant de la prime")]
        public decimal montantPrime { get; set; }

        [Odata("Valeur du point")]
        public decimal valeurDuPoint { get; set; }

        [Odata("Observations")]
        public string observations { get; set; }
    }
}
