/*
 * Concrete Budget subtype that adds no members of its own.
 */
using Newtonsoft.Json;

namespace Dalrozo.Data.Models.Budget;

public class BudgetOrdre : Budget
{
}
