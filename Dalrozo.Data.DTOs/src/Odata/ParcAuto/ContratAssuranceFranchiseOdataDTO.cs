/*
 * Carries one deductible line of an insurance contract, a label and an amount including tax, to
 * the OData layer.
 */
using Dalrozo.Data.DTOs.Odata.Patrimoine;
using Dalrozo.Data.Models.ParcAuto;
using AutoMapper;

namespace Dalrozo.Data.DTOs.Odata.ParcAuto
{
    [AutoMapper(typeof(ContratAssuranceFranchise))]
    public class ContratAssuranceFranchiseOdataDTO : Dalrozo.Data.DTOs.DTO
    {
        [Odata("Libellé")]
        public string libelle { get; set; }
        [Odata("Montant TTC")]
        public decimal montantTTC { get; set; }
    }
}
