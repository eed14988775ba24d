/*
 * Maps vehicles to and from VehiculeOdataDTO, reusing the Patrimoine base maps through IncludeBase
 * and turning the short UtilitaireShort flag into the boolean Utilitaire.
 */
using Dalrozo.Data.DTOs.Odata.ParcAuto;
using Dalrozo.Data.DTOs.Odata.Patrimoine;
using Dalrozo.Data.Models.ParcAuto;
using Dalrozo.Data.Models.Patrimoine;
using AutoMapper;

namespace Dalrozo.Data.DTOs.Converters.Odata.Patrimoine
{
    public class VehiculeOdataProfile : Profile
    {
        public VehiculeOdataProfile()
        {
            // VEHICULE
            CreateMap<VehiculeBase, VehiculeOdataDTO>()
                .IncludeBase<Models.Patrimoine.Patrimoine, PatrimoineOdataDTO>()
                .ForMember(v => v.Utilitaire, opt => opt.MapFrom(s => s.UtilitaireShort == 1));

            // The reverse map writes 1 for true and 0 for false into UtilitaireShort and ignores
            // the bool. Forward, only 1 reads as true, so 2 would read as false.
            CreateMap<VehiculeOdataDTO, VehiculeBase>()
                .IncludeBase<PatrimoineOdataDTO, Models.Patrimoine.Patrimoine>()
                .ForMember(v => v.Utilitaire, opt => opt.Ignore())
                .ForMember(v => v.UtilitaireShort, opt => opt.MapFrom(s => s.Utilitaire ? (short)1 : (short)0));

        }
    }
}
