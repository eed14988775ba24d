using AutoMapper;
using Dalrozo.Data.Models.ParcAuto;

namespace Dalrozo.Data.DTOs.ParcAuto
{
    /// <summary>
    /// Completes a vehicle's mobile copy after mapping.
    /// </summary>
    public interface IVehiculeMobileAfterMap : IMappingAction<Vehicule, VehiculeMobile>
    {
    }
}
