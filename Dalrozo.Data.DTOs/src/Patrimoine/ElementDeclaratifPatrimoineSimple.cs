/*
 * Flat element row built by the IElementDeclaratifPatrimoineSimpleConverter type. It copies the
 * parent equipment's id, two numbers and CodeSIG onto the element; the entry date is required and
 * the exit date optional.
 */
using Dalrozo.Data.Models.Patrimoine;
using System;

namespace Dalrozo.Data.DTOs.Patrimoine
{
    [AutoMapper(typeof(ElementDeclaratifPatrimoine))]
    [AutoMapperTypeConverter(typeof(IElementDeclaratifPatrimoineSimpleConverter))]
    public class ElementDeclaratifPatrimoineSimple : DTO
    {
        public string Libelle { get; set; }
        public int EquipementPereId { get; set; }
        public string NumeroPatrimoine1Pere { get; set; }
        public string NumeroPatrimoine2Pere { get; set; }
        public DateTime DateEntree { get; set; }
        public DateTime? DateSortie { get; set; }
        public string CodeSIGPere { get; set; }
    }
}
