/*
 * Maps the Budget entity to the Budget table, renaming its key and columns and making
 * CreditsEngages and the four-character Exercice required.
 */
using Dalrozo.Data.Models.Budget;

namespace Dalrozo.Data.Mappings.Budget
{
	public class BudgetMap : DalrozoEntityTypeConfiguration<Models.Budget.Budget>
    {
		public BudgetMap()
		{
			ToTable("Budget");

			Property(b => b.Id).HasColumnName("code_budget");
			Property(b => b.CreditsEngages).HasColumnName("credits_engages").IsRequired();
			Property(b => b.Imputation).HasColumnName("imputation").HasMaxLength(20);
			Property(b => b.Exercice).HasColumnName("exercice").IsRequired().HasMaxLength(4);
		}
	}
}
