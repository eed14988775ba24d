/*
 * Links an asset to a declarative element through two ids, with the asset also available as a
 * nested ElementDeclaratifPatrimoineOdataDTO.
 */
using Dalrozo.Data.Models.Patrimoine;
using AutoMapper;
using Newtonsoft.Json;

namespace Dalrozo.Data.DTOs.Odata.Patrimoine
{
    [AutoMapper(typeof(PatrimoineElementDeclaratif))]
    public class PatrimoineElementDeclaratifOdataDTO : Dalrozo.Data.DTOs.DTO
    {
        public int PatrimoineId { get; set; }
        public virtual ElementDeclaratifPatrimoineOdataDTO Patrimoine { get; set; }
        public int ElementDeclaratifId { get; set; }
    }
}
