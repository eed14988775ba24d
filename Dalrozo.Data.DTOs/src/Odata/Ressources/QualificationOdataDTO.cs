/*
 * Exposes a Qualification for OData with its label and its hourly rate.
 */
using Dalrozo.Data.Models.Ressources;
using AutoMapper;

namespace Dalrozo.Data.DTOs.Odata.Ressources
{
    [AutoMapper(typeof(Qualification))]
    public class QualificationOdataDTO : DTO
    {
        public string Libelle { get; set; }
        public decimal TauxHoraire { get; set; }
    }
}
