/*
 * Exposes a NatureTiers reference row for OData: its label, its number and the TypeTiers it is
 * tied to.
 */
using Dalrozo.Data.Models.Ressources;
using AutoMapper;

namespace Dalrozo.Data.DTOs.Odata.Reference
{
    [AutoMapper(typeof(NatureTiers))]
    public class NatureTiersOdataDTO : DTO
    {
        public string Libelle { get; set; }
        public string Numero { get; set; }
        public TypeTiers TypeTiers { get; set; }
    }
}
