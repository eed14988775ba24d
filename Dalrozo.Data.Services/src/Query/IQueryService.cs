/*
 * Declares query execution that returns a DataTable or a DataRowCollection; the query string
 * defaults to null.
 */
using Dalrozo.Data.Models;
using System.Data;

namespace Dalrozo.Data.Services.Query
{
    public partial interface IQueryService : IService<Entity>
    {
        DataTable ExecuteQuery(string query = null);

        DataRowCollection ExecuteQueryCSV(string query = null);
    }
}
