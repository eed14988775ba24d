/*
 * Registers BudgetReel with no mapping of its own, so the base configuration and Entity Framework
 * conventions decide its table and columns.
 */
using System.Data.Entity.ModelConfiguration;
using Dalrozo.Data.Models.Budget;

namespace Dalrozo.Data.Mappings.Commun
{
    public class BudgetReelMap : DalrozoEntityTypeConfiguration<BudgetReel>
    {
        public BudgetReelMap()
            : base()
        {

        }
    }
}
