/*
 * Compact control record mapped from Controle: model, asset, count done and optional maximum
 * occurrences.
 */
using Dalrozo.Data.Models.Patrimoine;

namespace Dalrozo.Data.DTOs.Patrimoine
{
    [AutoMapper(typeof(Controle))]
    public class ControleCB : DTO
    {
        public int ModeleControleId { get; set; }
        public int PatrimoineId { get; set; }
        public int NbControlesEffectues { get; set; }
        public int? NbOccurenceMaxi { get; set; }
    }
}
