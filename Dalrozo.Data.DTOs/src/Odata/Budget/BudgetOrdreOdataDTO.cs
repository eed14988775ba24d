/*
 * Budget subtype that adds nothing to BudgetDTO beyond its own model mapping.
 */
using AutoMapper;

using Dalrozo.Data.Models.Budget;

namespace Dalrozo.Data.DTOs.Odata.Budget
{
    [AutoMapper(typeof(BudgetOrdre))]
    public class BudgetOrdreOdataDTO : BudgetDTO
    {
    }
}
