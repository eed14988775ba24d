/*
 * Creates and updates ElementDeclaratifPatrimoine records from mobile DTOs. Each action maps the
 * DTO onto the entity, sets a few fields explicitly and hands the entity to the context. It then
 * notifies the service and saves before returning the entity mapped back to the DTO. No mobile log
 * entry is written by these actions.
 */
using AutoMapper;
using Dalrozo.Data.DTOs.Patrimoine;
using Dalrozo.Data.Models;
using Dalrozo.Data.Models.Patrimoine;
using Dalrozo.Data.SelfHosting.Filters;
using Dalrozo.Data.Services.Configuration;
using Dalrozo.Data.Services.Patrimoine;
using System;
using System.Net.Http;
using System.Web.Http;

namespace Dalrozo.Data.SelfHosting.Controllers.Patrimoine
{
	[IgnoreNullValuesFilter]
	public class ElementDeclaratifPatrimoineMobileController : DalrozoDTOController<IElementDeclaratifPatrimoineService, ElementDeclaratifPatrimoine, ElementDeclaratifPatrimoineMobile>
	{
		public ElementDeclaratifPatrimoineMobileController(IContext context, IElementDeclaratifPatrimoineService service)
			: base(context, service)
		{
		}

		protected override bool CanPost
		{
			get { return true; }
		}

		protected override bool CanPut
		{
			get { return true; }
		}

		protected override bool CanDelete
		{
			get { return true; }
		}

		[HttpPost]
		[ActionName(DefaultAction)]
		[License(CreateRoleCode, false)]
		public override System.Net.Http.HttpResponseMessage Post(ElementDeclaratifPatrimoineMobile dto)
		{
			if (!CanPost)
			{
				throw new NotImplementedException();
			}

			var context = Context;

			ElementDeclaratifPatrimoine element = Mapper.Map<ElementDeclaratifPatrimoine>(dto);
			// NumeroPatrimoine3 is set by hand after mapping, so it always takes the DTO's value.
			element.NumeroPatrimoine3 = dto.NumeroPatrimoine3;
			element = context.Insert(element, true);

			// OnAdded runs on the inserted entity before SaveChanges, so anything it changes is
			// saved in the same call.
			Service.OnAdded(element);
			context.SaveChanges();
			return CreatePostResponse(Mapper.Map<ElementDeclaratifPatrimoineMobile>(element));
		}

		[HttpPut]
		[ActionName(DefaultAction)]
		[License(UpdateRoleCode, false)]
		public override HttpResponseMessage Put(ElementDeclaratifPatrimoineMobile dto)
		{
			if (!CanPut)
			{
				throw new NotImplementedException();
			}

			var veloP = Service.GetById(dto.Id);

			// TimeStamp is kept here and restored below, so the mapping cannot replace the stored
			// value.
			var oldDate = veloP.TimeStamp;

			Mapper.Map<ElementDeclaratifPatrimoineMobile, ElementDeclaratifPatrimoine>(dto, veloP);

			var context = Context;
			veloP.NumeroPatrimoine3 = dto.NumeroPatrimoine3;
			// Quantite is written only when a current assignment exists; without one, the DTO's
			// quantity is dropped.
			if (veloP.AffectationCourante != null)
			{
				veloP.AffectationCourante.Quantite = dto.Quantite;
			}
			veloP.EtatPatrimoineId = dto.EtatPatrimoineId;

			veloP.TimeStamp = oldDate;

			var element = context.Update(veloP);
			Service.OnUpdated(element);
			context.SaveChanges();
			return CreatePostResponse(Mapper.Map<ElementDeclaratifPatrimoineMobile>(element));
		}
	}
}
