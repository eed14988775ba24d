using AutoMapper;
using Dalrozo.Data.Models.Patrimoine;

namespace Dalrozo.Data.DTOs.Patrimoine
{
    /// <summary>
    /// Gives the latitude of an equipment from its characteristic.
    /// </summary>
    public interface ILatitudeValueResolver : IValueResolver<Equipement, EquipementMobile, decimal?>
    {
    }
}
