/*
 * Compact asset view mapped from Patrimoine with no converter: full label, TypePatrimoine as an
 * enum, and two numbers.
 */
using Dalrozo.Data.Models.Patrimoine;

namespace Dalrozo.Data.DTOs.Patrimoine
{
    [AutoMapper(typeof(Models.Patrimoine.Patrimoine))]
    public class PatrimoineCB : DTO
    {
        public string LibelleComplet { get; set; }
        public TypePatrimoine TypePatrimoine { get; set; }
        public string NumeroPatrimoine1 { get; set; }
        public string NumeroPatrimoine2 { get; set; }
    }
}
