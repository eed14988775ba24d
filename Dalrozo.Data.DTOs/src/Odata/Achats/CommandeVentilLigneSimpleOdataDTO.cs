/*
 * Matches CommandeVentilLigneOdataDTO field for field but derives from DTO, and it is the type an
 * order line uses in its VentilationLignes collection. Each row ties back to its line through
 * CommandeLigneId and records the quantity ordered for its target.
 */
using AutoMapper;

using Dalrozo.Data.DTOs.Odata.Patrimoine;
using Dalrozo.Data.Models.Achats;

namespace Dalrozo.Data.DTOs.Odata.Achats
{
    [AutoMapper(typeof(CommandeVentilLigne))]
    public class CommandeVentilLigneSimpleOdataDTO : DTO
    {
        public int CommandeLigneId { get; set; }

        public int? DemandeFournitureLigneId { get; set; }

        public int? BonDeTravauxId { get; set; }

        public int? InterventionId { get; set; }

        public int? OrdreDeReparationId { get; set; }

        public int? TacheId { get; set; }

        public int? PatrimoineId { get; set; }

        public int? TiersDemandeurId { get; set; }

        [Odata("Quantité commandée")]
        public decimal QuantiteCommandee { get; set; }

        public int? BudgetReelId { get; set; }

        public int? BudgetOrdreId { get; set; }

        public int? MagasinId { get; set; }
    }
}
