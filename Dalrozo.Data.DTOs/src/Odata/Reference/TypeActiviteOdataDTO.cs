/*
 * Exposes a TypeActivite reference row for OData with its short and its complete label.
 */
using Dalrozo.Data.Models.References;
using AutoMapper;

namespace Dalrozo.Data.DTOs.Odata.Reference
{
    [AutoMapper(typeof(TypeActivite))]
    public class TypeActiviteOdataDTO : DTO
    {
        public string Libelle { get; set; }
        public string LibelleComplet { get; set; }
    }
}
