/*
 * Link row between an equipment record and an address, mapped from PatrimoineAdresse; the back
 * reference to the equipment is excluded from JSON and mapping.
 */
using Dalrozo.Data.DTOs.Odata.Commun;
using Dalrozo.Data.Models.Patrimoine;
using AutoMapper;
using Newtonsoft.Json;

namespace Dalrozo.Data.DTOs.Odata.Patrimoine
{
    [AutoMapper(typeof(PatrimoineAdresse))]
    public class PatrimoineAdresseOdataDTO : DTO
    {
        public int PatrimoineId { get; set; }
        public int AdresseId { get; set; }
        public virtual AdresseOdataDTO Adresse { get; set; }

        [JsonIgnore, IgnoreMap]
        public virtual PatrimoineOdataDTO Patrimoine { get; set; }
    }
}
