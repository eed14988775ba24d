/*
 * Serves GroupeElements data, including ElementDeclaratif entries, through the base Service, with
 * special handling when the context is PostgreSQL. On PostgreSQL, results are loaded into a list
 * and rewrapped as IQueryable, so any later query operators run in memory.
 */
using System;
using System.Linq;
using System.Linq.Expressions;
using System.Collections.Generic;
using Dalrozo.Data.Models.Patrimoine;

namespace Dalrozo.Data.Services.Patrimoine
{
    public class ElementsDeclaratifsService : Service<GroupeElements>, IElementsDeclaratifsService
    {
        public ElementsDeclaratifsService(IDbContext dbContext) : base(dbContext)
        {
            
        }

        public override IQueryable<GroupeElements> Queries(DateTime? upsizeTs)
        {
            if (Context.IsPostgre())
            {
                var query = Set();

                // With no timestamp, the whole set is loaded without a filter.
                if (!upsizeTs.HasValue)
                    return query.ToList().AsQueryable();

                Type type = typeof(GroupeElements);
                ParameterExpression paramExp = Expression.Parameter(type);

                // GetExpression receives an empty type list, the entity type, the lambda parameter
                // and the timestamp as a constant.
                var expression = Expression.Lambda<Func<GroupeElements, bool>>(GetExpression(new List<Type>(), null, type, paramExp, Expression.Constant(upsizeTs.Value)), paramExp);

                return query.Where(expression).ToList().AsQueryable();
            }
            return base.Queries(upsizeTs);
        }

        public IQueryable<GroupeElements> GetElementsDeclaratifs()
        {
            if (Context.IsPostgre())
            {
                // Else postgre returns duplicated results 

                var setElements = Set<ElementDeclaratif>();
                var setGroups = Set();

                ParameterExpression e = Expression.Parameter(typeof(GroupeElements), "x");
                // The type test keeps ElementDeclaratif rows out of the groups side, so they come
                // from the first set only.
                return setElements.Union(setGroups.Where(Expression.Lambda<Func<GroupeElements, bool>>(Expression.Not(Expression.TypeIs(e, typeof(ElementDeclaratif))), e))).ToList().AsQueryable();
            }
            else
            {
                var setElements = Set<ElementDeclaratif>();
                var setGroups = Set();

                ParameterExpression e = Expression.Parameter(typeof(GroupeElements), "x");
                // This is the same union, left deferred so the provider translates it.
                return setElements.Union(setGroups.Where(Expression.Lambda<Func<GroupeElements, bool>>(Expression.Not(Expression.TypeIs(e, typeof(ElementDeclaratif))), e)));
            }
        }
    }
}
