/*
 * Specialises the asset DTO for vehicles: it pins the asset type and icon, and adds usage-cost
 * rates, the odometer readings taken from the last intervention, fuel fill and use, and the unit
 * the costs are computed in. A derived Compteur gives one current reading from those counters, and
 * it is left out of both JSON output and mapping.
 */
using Dalrozo.Data.DTOs.Odata.Patrimoine;
using Dalrozo.Data.Models.Patrimoine;
using Dalrozo.Data.Models.Ressources;
using AutoMapper;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Dalrozo.Data.DTOs.Odata.ParcAuto
{
    public class VehiculeOdataDTO : PatrimoineOdataDTO
    {
        /// <summary>
        /// Fixed to Vehicule, so a mapped or serialized value never changes it; the base declares
        /// it get-only and virtual for this override.
        /// </summary>
        [IgnoreMap]
        public override Dalrozo.Data.Models.Patrimoine.TypePatrimoine TypePatrimoine
        {
            get { return Dalrozo.Data.Models.Patrimoine.TypePatrimoine.Vehicule; }
        }

        /// <summary>
        /// Constant icon code for every vehicle. IgnoreMap keeps AutoMapper from trying to write
        /// it.
        /// </summary>
        [IgnoreMap]
        public override int CodeIcone
        {
            get { return 7; }
        }

        public bool Utilitaire { get; set; }

        public TypeCoutUtilisationVehicule TypeCoutUtilisation { get; set; }

        [Odata("Coput horaire")]
        public decimal CoutHoraire { get; set; }
        [Odata("Coût kilométrique normal")]
        public decimal CoutKilometriqueNormal { get; set; }
        [Odata("Coût kilométrique supplémentaire")]
        public decimal CoutKilometriqueSupplementaire { get; set; }
        [Odata("Coût forfaitaire")]
        public decimal CoutForfaitaire { get; set; }

        [Odata("Compteur dernier OR")]
        public int CompteurDerniereIntervention { get; set; }
        [Odata("Compteur dernière prise de carburant")]
        public int CompteurDernierePriseDeCarburant { get; set; }
        [Odata("Compteur dernière utilsiation")]
        public int? CompteurDerniereUtilisation { get; set; }

        /// <summary>
        /// Highest of the three counters, the last use counting only when present. For example
        /// intervention 12000, fuel 12500, no use gives 12500; with use 13000 it gives 13000. Not
        /// serialized or mapped, so it is recomputed from the stored counters on each read.
        /// </summary>
        [JsonIgnore]
        [IgnoreMap]
        public int Compteur
        {
            get
            {
                var compteur = Math.Max(CompteurDerniereIntervention, CompteurDernierePriseDeCarburant);
                if (CompteurDerniereUtilisation.HasValue)
                {
                    return Math.Max(compteur, CompteurDerniereUtilisation.Value);
                }
                return compteur;
            }
        }

        [Odata("Unité de calcul")]
        public Models.ParcAuto.UniteDeCalcul UniteDeCalcul { get; set; }

        /// <summary>
        /// Characteristic values attached to this vehicle.
        /// </summary>
        public virtual ICollection<EquipementValeurCaracteristiqueOdataDTO> Caracteristiques { get; set; }
    }
}
