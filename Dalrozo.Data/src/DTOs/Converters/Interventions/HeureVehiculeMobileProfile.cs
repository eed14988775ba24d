/*
 * Maps HeureVehicule to HeureVehiculeMobile by matching member names, and defines the reverse map
 * used for data coming from the mobile side.
 */
using Dalrozo.Data.DTOs.Interventions;
using Dalrozo.Data.Models.Interventions;

using AutoMapper;

using System.Linq.Expressions;

namespace Dalrozo.Data.DTOs.Converters.Interventions
{
    public class HeureVehiculeMobileProfile : Profile
    {
        public HeureVehiculeMobileProfile()
        {
            CreateMap<HeureVehicule, HeureVehiculeMobile>();

            // Vehicule, BonDeTravaux, OrdreDeReparation and Tache are ignored here, so none of
            // these four members is taken from the DTO.
            CreateMap<HeureVehiculeMobile, HeureVehicule>()
                .ForMember(dest => dest.Vehicule, opt => opt.Ignore())
                .ForMember(dest => dest.BonDeTravaux, opt => opt.Ignore())
                .ForMember(dest => dest.OrdreDeReparation, opt => opt.Ignore())
                .ForMember(dest => dest.Tache, opt => opt.Ignore());
        }
    }
}
