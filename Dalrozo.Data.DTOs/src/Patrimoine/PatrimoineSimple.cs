/*
 * Flat asset row built by IPatrimoineSimpleConverter: label, three numbers, a required entry date
 * and optional exit date, a type as an int id, and an optional nature id.
 */
using Dalrozo.Data.Models.Patrimoine;
using System;

namespace Dalrozo.Data.DTOs.Patrimoine
{
    [AutoMapper(typeof(Models.Patrimoine.Patrimoine))]
    [AutoMapperTypeConverter(typeof(IPatrimoineSimpleConverter))]
    public class PatrimoineSimple : DTO
    {
        public string Libelle { get; set; }
        public string NumeroPatrimoine1 { get; set; }
        public string NumeroPatrimoine2 { get; set; }
        public string NumeroPatrimoine3 { get; set; }
        public DateTime DateEntree { get; set; }
        public DateTime? DateSortie { get; set; }
        public int TypePatrimoineId { get; set; }
        public int? NaturePatrimoineId { get; set; }
    }
}
