/*
 * Exposes an HeureSupplementaire reference row for OData: a label and its decimal rate.
 */
using Dalrozo.Data.Models.References;
using AutoMapper;

namespace Dalrozo.Data.DTOs.Odata.Ressources
{
    [AutoMapper(typeof(HeureSupplementaire))]
    public class HeureSupplementaireOdataDTO : DTO
    {
        public decimal Taux { get; set; }
        public string Libelle { get; set; }
    }
}
