/*
 * Defines two abstract bases. The first adds supply, labour and vehicle costs, an hour count and
 * the agent-hour, vehicle-hour and sundry-supply collections on top of
 * BonEtatTravauxEntityOdataDTO; BonOdata only adds a Numero to DTO.
 */
using System.Collections.Generic;

using Dalrozo.Data.DTOs.Odata.Intervention;
using Dalrozo.Data.DTOs.Odata.Patrimoine;

namespace Dalrozo.Data.DTOs.Odata.Commun
{
    public abstract class BonHeureEntityOdataDTO : BonEtatTravauxEntityOdataDTO
    {
        [Odata("Coût des fournitures")]
        public decimal MontantFournitures { get; set; }

        [Odata("Coût de la main d'oeuvre")]
        public decimal MontantMainDOeuvre { get; set; }

        [Odata("Coût des véhicules")]
        public decimal MontantHeuresVehicule { get; set; }

        [Odata("Nombre d'heures")]
        public decimal NombreDHeures { get; set; }

        public virtual ICollection<HeureAgentOdataDTO> HeuresAgent { get; set; }

        public virtual ICollection<HeureVehiculeOdataDTO> HeuresVehicule { get; set; }

        public virtual ICollection<DiversFournitureOdataDTO> DiversFournitures { get; set; }
    }

    /// <summary>
    /// CommandeOdataDTO takes its order number from this base.
    /// </summary>
    public abstract class BonOdata : DTO
    {
        [Odata("Numéro")]
        public string Numero { get; set; }
    }
}
