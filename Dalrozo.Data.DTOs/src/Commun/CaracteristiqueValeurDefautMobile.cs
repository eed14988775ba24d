/*
 * Mobile default value for a characteristic, mapped from CaracteristiqueValeurDefaut, adding an
 * optional ElementDeclaratifId.
 */
using AutoMapper;
using Dalrozo.Data.Models.Commun;

namespace Dalrozo.Data.DTOs.Commun
{
    [AutoMapper(typeof(CaracteristiqueValeurDefaut))]
    public class CaracteristiqueValeurDefautMobile : ValeurCaracteristiqueMobile
    {
        public int? ElementDeclaratifId { get; set; }
    }
}
