/*
 * Budget subtype that inherits every field from BudgetDTO and only sets its own model mapping.
 */
using AutoMapper;

using Dalrozo.Data.Models.Budget;

namespace Dalrozo.Data.DTOs.Odata.Budget
{
    [AutoMapper(typeof(BudgetReel))]
    public class BudgetReelOdataDTO : BudgetDTO
    {
    }
}
