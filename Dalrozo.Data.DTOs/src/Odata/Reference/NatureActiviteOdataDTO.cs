/*
 * Exposes a NatureActivite reference row for OData with its labels and number, an optional
 * NatureDActivitePereId parent id, and the Archive and RequestOnly flags.
 */
using Dalrozo.Data.Models.References;
using AutoMapper;

namespace Dalrozo.Data.DTOs.Odata.Reference
{
    [AutoMapper(typeof(NatureActivite))]
    public class NatureActiviteOdataDTO : DTO
    {
        public string Libelle { get; set; }
        public string LibelleComplet { get; set; }
        public string Numero { get; set; }
        public int? NatureDActivitePereId { get; set; }
        public bool Archive { get; set; }
        public bool RequestOnly { get; set; }
    }
}
