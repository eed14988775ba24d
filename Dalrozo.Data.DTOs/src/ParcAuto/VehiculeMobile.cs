/*
 * Vehicle asset for mobile use. It adds a Utilitaire flag, a cost mode and four decimal cost rates
 * to PatrimoineMobile, and names an after-map type and a reverse converter through attributes.
 */
using Dalrozo.Data.DTOs.Interventions;
using Dalrozo.Data.DTOs.Patrimoine;
using Dalrozo.Data.Models.Ressources;


namespace Dalrozo.Data.DTOs.ParcAuto
{
    [AutoMapper(typeof(Models.ParcAuto.Vehicule))]
    [AutoMapperAfterMap(typeof(IVehiculeMobileAfterMap))]
    [AutoMapperTypeConverterReverse(typeof(IVehiculeMobileTypeConverter))]
    public class VehiculeMobile : PatrimoineMobile
    {
        public bool Utilitaire { get; set; }
        public TypeCoutUtilisationVehicule TypeCoutUtilisation { get; set; }
        public decimal CoutHoraire { get; set; }
        public decimal CoutKilometriqueNormal { get; set; }
        public decimal CoutKilometriqueSupplementaire { get; set; }
        public decimal CoutForfaitaire { get; set; }
    }
}
