/*
 * Assigns part of an order line's quantity to one target, given as optional ids such as
 * DemandeFournitureLigneId, BonDeTravauxId, InterventionId, PatrimoineId, BudgetReelId or
 * MagasinId. It is linked to its line through CommandeLigneId. Unlike
 * CommandeVentilLigneSimpleOdataDTO it does not derive from DTO.
 */
using AutoMapper;

using Dalrozo.Data.DTOs.Odata.Patrimoine;
using Dalrozo.Data.Models.Achats;

namespace Dalrozo.Data.DTOs.Odata.Achats
{
    [AutoMapper(typeof(CommandeVentilLigne))]
    public class CommandeVentilLigneOdataDTO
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
