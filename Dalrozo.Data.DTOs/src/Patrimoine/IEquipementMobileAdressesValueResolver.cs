using System.Collections.Generic;
using AutoMapper;
using Dalrozo.Data.DTOs.References;
using Dalrozo.Data.Models.Patrimoine;

namespace Dalrozo.Data.DTOs.Patrimoine
{
    /// <summary>
    /// Gives the addresses of an equipment for the mobile.
    /// </summary>
    public interface IEquipementMobileAdressesValueResolver : IValueResolver<PatrimoineEquipement, EquipementMobile, ICollection<AdresseMobile>>
    {
    }
}
