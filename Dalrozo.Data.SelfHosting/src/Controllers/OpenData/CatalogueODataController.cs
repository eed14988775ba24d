/*
 * OData controller exposing Requete entities from ICatalogueService as CatalogueOdataDTO records
 * under the OpenData license; all its actions come from DalrozoODataController.
 */
using System.Data.Entity;
using AutoMapper;
using AutoMapper.QueryableExtensions;
using Dalrozo.Data.DTOs.OpenData;
using Dalrozo.Data.Models;
using Dalrozo.Data.Models.OpenData;
using Dalrozo.Data.SelfHosting.OdataControllers;
using Dalrozo.Data.Services.OpenData;

namespace Dalrozo.Data.SelfHosting.Controllers.OpenData
{
	[License("OpenData")]
	public class CatalogueODataController : DalrozoODataController<ICatalogueService, Requete, CatalogueOdataDTO>
	{
		public CatalogueODataController(IContext context, ICatalogueService service) : base(context, service)
		{}
	}
}
