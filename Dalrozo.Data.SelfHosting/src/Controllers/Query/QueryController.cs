/*
 * Runs a query string through the query service. The result comes back as a DataTable, or as its
 * row collection from the CSV action, and the controller carries the OpenData License attribute.
 */
using Dalrozo.Data.Models;
using Dalrozo.Data.Services.Query;
using System.Data;
using System.Web.Http;

namespace Dalrozo.Data.SelfHosting.Controllers.Query
{
	[License("OpenData", false)]
	public class QueryController : DalrozoEntityController<IQueryService, Entity>
	{
		public QueryController(IContext context, IQueryService iQueryService)
			: base(context, iQueryService)
		{
		}

		[HttpGet]
		public DataTable ExecuteQuery(string query = null)
		{
			return Service.ExecuteQuery(query);
		}

		[HttpGet]
		[ActionName("CSV")]
		public DataRowCollection ExecuteQueryCSV(string query = null)
		{
			return Service.ExecuteQueryCSV(query);
		}
		}
}
