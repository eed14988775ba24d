/*
 * Passes a query string unchanged to the database context and returns the context's result, as a
 * DataTable from ExecuteQuery or a DataRowCollection from ExecuteQueryCSV.
 */
using Dalrozo.Data;
using Dalrozo.Data.Models;
using System.Data;

namespace Dalrozo.Data.Services.Query
{
    public class QueryService : Service<Entity>, IQueryService
    {
        public QueryService(IDbContext dbContext) : base(dbContext)
        {
        }


        public DataTable ExecuteQuery(string query = null)
        {
            return Context.ExecuteQuery(query);
        }
        public DataRowCollection ExecuteQueryCSV(string query = null)
        {
            return Context.ExecuteQueryCSV(query);
        }
    }
}
