/*
 * AutoMapper resolver that fills the mobile equipment's address list from the addresses linked to
 * the source equipment.
 */
using System.Collections.Generic;
using System.Linq;
using Dalrozo.Data.DTOs.Patrimoine;
using Dalrozo.Data.Models.Patrimoine;
using AutoMapper;

namespace Dalrozo.Data.SelfHosting.Converters.Patrimoine
{
    public class EquipementMobileAdressesValueResolver : IEquipementMobileAdressesValueResolver
    {
        public ICollection<Dalrozo.Data.DTOs.References.AdresseMobile> Resolve(PatrimoineEquipement source, EquipementMobile destination,
            ICollection<Dalrozo.Data.DTOs.References.AdresseMobile> destMember, ResolutionContext context)
        {
            // Projects each link to its Adresse, then maps the sequence through the static Mapper,
            // so a map from that address type to AdresseMobile must be configured there.
            return Mapper.Map<ICollection<Dalrozo.Data.DTOs.References.AdresseMobile>>(source.Adresses.Select(a => a.Adresse));
        }
    }
}
