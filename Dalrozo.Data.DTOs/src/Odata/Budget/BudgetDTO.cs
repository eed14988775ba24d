/*
 * Abstract budget base mapped from the Budget model; the KnownType attributes let data-contract
 * serialization accept the two subclasses wherever BudgetDTO is declared.
 */
using System.Runtime.Serialization;

using AutoMapper;

using Dalrozo.Data.DTOs.Odata.Patrimoine;
using Dalrozo.Data.Models.Budget;

namespace Dalrozo.Data.DTOs.Odata.Budget
{
    [AutoMapper(typeof(Models.Budget.Budget))]
    [KnownType(typeof(BudgetOrdreOdataDTO))]
    [KnownType(typeof(BudgetReelOdataDTO))]
    public abstract class BudgetDTO : DTO
    {
        [Odata("Montant des crédits engagés")]
        public decimal CreditsEngages { get; set; }

        [Odata("Imputation")]
        public string Imputation { get; set; }

        [Odata("Exercice")]
        public string Exercice { get; set; }

        /// <summary>
        /// Formats as imputation then exercise in brackets: "A12" and "E1" give "A12 (E1)", and a
        /// null part prints as empty, giving "A12 ()".
        /// </summary>
        public override string ToString()
        {
            return string.Format("{0} ({1})", Imputation, Exercice);
        }
    }
}
