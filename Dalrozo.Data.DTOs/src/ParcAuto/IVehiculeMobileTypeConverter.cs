using AutoMapper;
using Dalrozo.Data.Models.ParcAuto;

namespace Dalrozo.Data.DTOs.ParcAuto
{
    /// <summary>
    /// Builds a vehicle from its mobile copy.
    /// </summary>
    public interface IVehiculeMobileTypeConverter : ITypeConverter<VehiculeMobile, Vehicule>
    {
    }
}
