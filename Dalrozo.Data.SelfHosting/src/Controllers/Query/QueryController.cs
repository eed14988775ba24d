using Dalrozo.Data.Models;
using Dalrozo.Data.Services.Query;
using System.Data;
using System.Web;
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
			query = HttpUtility.UrlDecode(query);
			return Service.ExecuteQuery(query);
		}

		[HttpGet]
		[ActionName("CSV")]
		public DataRowCollection ExecuteQueryCSV(string query = null)
		{
			query = HttpUtility.UrlDecode(query);
			return Service.ExecuteQueryCSV(query);
		}
		}
}
