/*
 * Default value for a characteristic; it reuses every value field of its base and may be tied to
 * an ElementDeclaratifId.
 */
using AutoMapper;

using Dalrozo.Data.Models.Commun;

namespace Dalrozo.Data.DTOs.Odata.Commun
{
    [AutoMapper(typeof(CaracteristiqueValeurDefaut))]
    public class CaracteristiqueValeurDefautOdataDTO : ValeurCaracteristiqueOdataDTO
    {
        public int? ElementDeclaratifId { get; set; }
    }
}
