/*
 * Mobile DTO for a vehicle's HeureVehicule usage line, adding the vehicle, kilometre counts,
 * hourly, per-kilometre and flat costs and a TypeCoutUtilisationVehicule value to HeureMobile.
 */
using Dalrozo.Data.DTOs.ParcAuto;
using Dalrozo.Data.Models.Interventions;
using Dalrozo.Data.Models.Ressources;

namespace Dalrozo.Data.DTOs.Interventions
{
	/// <summary>
	/// DTO Concord de HeureVehicule
	/// </summary>
	[AutoMapper(typeof(HeureVehicule))]
	public class HeureVehiculeMobile : HeureMobile
	{
		public int VehiculeId { get; set; }
		public VehiculeMobile Vehicule { get; set; }
		/// <summary>
		/// Normal and supplementary kilometres each have their own cost field.
		/// </summary>
		public int NbKm { get; set; }
		public int NbKmSupplementaires { get; set; }
        public decimal CoutHoraire { get; set; }
		public decimal CoutKmNormal { get; set; }
		public decimal CoutKmSupplementaire { get; set; }
		public decimal CoutForfaitaire { get; set; }
		public TypeCoutUtilisationVehicule TypeCoutUtilisationVehicule { get; set; }
		public decimal NombreForfaits { get; set; }
    }
}
