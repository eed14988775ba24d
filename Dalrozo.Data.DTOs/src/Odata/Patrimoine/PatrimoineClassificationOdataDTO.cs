/*
 * Link row that attaches a classification to an equipment record, mapped from
 * PatrimoineClassification. Only the Classification navigation is serialized and mapped; the
 * equipment and root-classification navigations are excluded, leaving just their ids.
 */
using Dalrozo.Data.Models.Patrimoine;
using AutoMapper;
using Newtonsoft.Json;

namespace Dalrozo.Data.DTOs.Odata.Patrimoine
{
    [AutoMapper(typeof(PatrimoineClassification))]
    public class PatrimoineClassificationOdataDTO : DTO
    {
        public int PatrimoineId { get; set; }
        public int ClassificationId { get; set; }
        public int? PremiereClassificationId { get; set; }

        [JsonIgnore, IgnoreMap]
        public virtual PatrimoineOdataDTO Patrimoine { get; set; }

        public virtual ClassificationOdataDTO Classification { get; set; }

        [JsonIgnore, IgnoreMap]
        public virtual ClassificationOdataDTO PremiereClassification { get; set; }
    }
}
