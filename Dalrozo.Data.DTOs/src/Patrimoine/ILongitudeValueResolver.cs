using AutoMapper;
using Dalrozo.Data.Models.Patrimoine;

namespace Dalrozo.Data.DTOs.Patrimoine
{
    /// <summary>
    /// Gives the longitude of an equipment from its characteristic.
    /// </summary>
    public interface ILongitudeValueResolver : IValueResolver<Equipement, EquipementMobile, decimal?>
    {
    }
}
