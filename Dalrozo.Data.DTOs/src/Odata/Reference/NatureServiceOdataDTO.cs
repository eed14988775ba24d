/*
 * Exposes a NatureService reference row for OData: a label with an optional level and an optional
 * icon code.
 */
using Dalrozo.Data.Models.Ressources;
using AutoMapper;

namespace Dalrozo.Data.DTOs.Odata.Reference
{
    [AutoMapper(typeof(NatureService))]
    public class NatureServiceOdataDTO : DTO
    {
        public string Libelle { get; set; }
        public int? Niveau { get; set; }
        public int? CodeIcone { get; set; }
    }
}
