/*
 * Adds an amount to the one billing record picked by a caller-supplied filter, and also to that
 * record's budget order when it has one. The derived bon services use this for billable hours and
 * supplies.
 */
using System;
using System.Linq;
using System.Linq.Expressions;
using Dalrozo.Data.Models;
using Dalrozo.Data.Models.Commun;

namespace Dalrozo.Data.Services.Interventions
{
    public abstract class BonFacturableService<TEntity> : Service<TEntity>, IBonFacturableService
        where TEntity : Entity
    {
        public BonFacturableService(IDbContext dbContext)
            : base(dbContext)
        {
        }

        public void AddOnCreditEngage(Expression<Func<BonsFacturation, bool>> bonsFacturationWhere, decimal amount)
        {
            // Single throws unless exactly one BonsFacturation row matches the filter.
            var bonFact = Set<BonsFacturation>()
                .Where(bonsFacturationWhere)
                .Select(bf => bf)
                .Single();

            if (bonFact != null)
            {
                bonFact.MontantFacturation += amount;
                if (bonFact.BudgetOrdre != null)
                {
                    bonFact.BudgetOrdre.CreditsEngages += amount;
                }
            }
        }
    }
}
