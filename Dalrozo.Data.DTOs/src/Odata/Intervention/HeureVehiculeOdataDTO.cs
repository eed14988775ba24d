/*
 * Vehicle-usage hour record that AutoMapper maps from HeureVehicule, adding a vehicle link,
 * kilometre counts and unit costs. MontantTotal is not stored: it is computed on every read from
 * the pricing mode in TypeCoutUtilisationVehicule and is excluded from mapping, so only the inputs
 * are carried and the total is always derived from them.
 */
using Dalrozo.Data.DTOs.Odata.ParcAuto;
using Dalrozo.Data.DTOs.Odata.Patrimoine;
using Dalrozo.Data.Models.Interventions;
using Dalrozo.Data.Models.Ressources;
using AutoMapper;

namespace Dalrozo.Data.DTOs.Odata.Intervention
{
    [AutoMapper(typeof(HeureVehicule))]
    public class HeureVehiculeOdataDTO : HeureEntityOdataDTO
    {
        public int VehiculeId { get; set; }
        public virtual VehiculeOdataDTO Vehicule { get; set; }

        [Odata("Nombre de kilomètre normal")]
        public int NbKm { get; set; }

        [Odata("Nombre de kilomètre supplémentaire")]
        public int NbKmSupplementaires { get; set; }

        [Odata("Coût horaire")]
        public decimal CoutHoraire { get; set; }

        [Odata("Coût kilomètre normal")]
        public decimal CoutKmNormal { get; set; }

        [Odata("Coput kilomètre supplémentaire")]
        public decimal CoutKmSupplementaire { get; set; }

        [Odata("Coût forfaitaire")]
        public decimal CoutForfaitaire { get; set; }

        public TypeCoutUtilisationVehicule TypeCoutUtilisationVehicule { get; set; }

        public short EtatHeureVehicule { get; set; }

        [Odata("Nombre de forfait")]
        public decimal NombreForfaits { get; set; }

        /// <summary>
        /// Montant total de l'utilisation du véhicule en fonction du nombre d'heures/km
        /// </summary>
        [IgnoreMap]
        public override decimal MontantTotal
        {
            get
            {
                // Only the fields of the selected mode count. For example, KILOMETRE with
                // CoutKmNormal 0.5, NbKm 100, CoutKmSupplementaire 0.8 and NbKmSupplementaires 10
                // gives 50 + 8 = 58, ignoring hours and flat fees; any other enum value yields 0.
                switch (TypeCoutUtilisationVehicule)
                {
                    case TypeCoutUtilisationVehicule.HORAIRE:
                        return CoutHoraire * NbHeures;

                    case TypeCoutUtilisationVehicule.KILOMETRE:
                        return ((CoutKmNormal * NbKm) + (CoutKmSupplementaire * NbKmSupplementaires));

                    case TypeCoutUtilisationVehicule.FORFAITAIRE:
                        return CoutForfaitaire * NombreForfaits;

                    default:
                        return 0;
                }
            }
            // Assigned values are discarded, so nothing written here can change the computed
            // total.
            protected set { } //only for ignore at dto cast
        }

    }
}
