/*
 * Links one asset to an insurance cover and carries the cover's terms for that asset: bonus,
 * premium, points, risk, subscription and the covered period.
 */
using Dalrozo.Data.DTOs.Odata.Patrimoine;
using Dalrozo.Data.Models.ParcAuto;
using AutoMapper;
using System;

namespace Dalrozo.Data.DTOs.Odata.ParcAuto
{
    [AutoMapper(typeof(ContratAssurancePatrimoine))]
    public class ContratAssurancePatrimoineOdataDTO : Dalrozo.Data.DTOs.DTO
    {
        public virtual PatrimoineOdataDTO Patrimoine { get; set; }
        [Odata("Bonus")]
        public decimal Bonus { get; set; }

        /// <summary>
        /// Nullable, unlike Bonus, so a missing premium stays distinct from a zero premium.
        /// </summary>
        [Odata("Montant TTC de la prime")]
        public decimal? MontantPrime { get; set; }

        [Odata("Nombre de point")]
        public int NombreDePoint { get; set; }

        [Odata("Risque souscrit")]
        public string Risque { get; set; }

        /// <summary>
        /// Start and end are both non-nullable, so every link has a bounded period.
        /// </summary>
        [Odata("Date de début")]
        public DateTime DateDebutAssurance { get; set; }

        [Odata("Date de fin")]
        public DateTime DateFinAssurance { get; set; }

        [Odata("Souscription")]
        public string Souscription { get; set; }

        [Odata("Observations")]
        public string Observations { get; set; }
    }
}
