/*
 * Concrete Budget subtype with no members beyond those it inherits.
 */
using System.Linq.Expressions;

namespace Dalrozo.Data.Models.Budget
{
    public class BudgetReel : Budget
    {
    }
}
