/*
 * Exposes characteristic values of declared elements to mobile clients. It adds one GET action to
 * the base DTO controller, which lists the values belonging to a given patrimoine id.
 */
using Dalrozo.Data.DTOs.Patrimoine;
using Dalrozo.Data.Models;
using Dalrozo.Data.Models.Patrimoine;
using Dalrozo.Data.SelfHosting.Filters;
using Dalrozo.Data.Services.Configuration;
using Dalrozo.Data.Services.Patrimoine;
using AutoMapper;
using System;
using System.Linq;
using System.Net.Http;
using System.Web.Http;

namespace Dalrozo.Data.SelfHosting.Controllers.Patrimoine
{
	[IgnoreNullValuesFilter]
	public class ElementValeursCaracteristiqueMobileController : DalrozoDTOController<IElementValeursCaracteristiquesService, ElementDeclaratifPatrimoineValeurCaracteristique, ElementValeurCaracteristiqueMobile>
	{
		public ElementValeursCaracteristiqueMobileController(IContext context, IElementValeursCaracteristiquesService service)
			: base(context, service)
		{
		}


		[HttpGet]
		[ActionName("PatrimoineId")]
		public IQueryable<ElementValeurCaracteristiqueMobile> GetByPatrimoineId(Int32 patrimoineId)
		{
			// The service's results for patrimoineId pass through Project, which turns them into
			// the mobile DTO type.
			return Project(Service.GetByPatrimoineId(patrimoineId));
		}
	}
}
