/*
 * OData controller exposing Patrimoine entities from IEquipementService as EquipemenOdataDTO
 * records under the OpenData license; its class body only forwards the constructor to
 * DalrozoODataController.
 */
using System.Data.Entity;
using AutoMapper;
using AutoMapper.QueryableExtensions;
using Dalrozo.Data.DTOs.OpenData;
using Dalrozo.Data.Models;
using Dalrozo.Data.Models.Patrimoine;
using Dalrozo.Data.SelfHosting.OdataControllers;
using Dalrozo.Data.Services.OpenData;

namespace Dalrozo.Data.SelfHosting.Controllers.OpenData
{
	[License("OpenData")]
	public class EquipementODataController : DalrozoODataController<IEquipementService, Dalrozo.Data.Models.Patrimoine.Patrimoine, EquipemenOdataDTO>
	{
		public EquipementODataController(IContext context, IEquipementService service) : base (context, service)
		{}
	}
}
