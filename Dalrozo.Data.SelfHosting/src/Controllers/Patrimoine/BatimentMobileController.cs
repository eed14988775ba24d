/*
 * Handles mobile updates to a Batiment. A PUT either archives the building as of today's date or
 * copies the DTO onto the stored entity. It then saves and writes a mobile log entry for the
 * outcome. CanPost and CanDelete return false, so Put is the only write action defined here.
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
	public class BatimentMobileController : DalrozoDTOController<IBatimentService, Models.Patrimoine.Batiment, BatimentMobile>
	{
		public BatimentMobileController(IContext context, IBatimentService service)
			: base(context, service)
		{
		}

		protected override bool CanPost
		{
			get { return false; }
		}

		protected override bool CanPut
		{
			get { return true; }
		}

		protected override bool CanDelete
		{
			get { return false; }
		}

		[HttpPut]
		[ActionName(DefaultAction)]
		[License(UpdateRoleCode, false)]
		public override System.Net.Http.HttpResponseMessage Put(BatimentMobile dto)
		{
			if (!CanPut)
			{
				throw new NotImplementedException();
			}

			var context = Context;
			Models.Patrimoine.Batiment patrimoine;
			// Archiver receives only the date part of the local clock. A null result means no
			// building matched, and the request fails before anything is saved.
			if (dto.ArchiveMobile)
			{
				patrimoine = dto.Archiver(context, DateTime.Now.Date);
				if (patrimoine == null)
					throw new Exception(Strings.Archivage + " : " + Strings.AucunPatrimoineNeCorrespondACetIdentifiant);
			}
			else
			{
				var batiment = Service.GetById(dto.Id);

				// The stored TimeStamp is read before mapping and put back after it, so Update
				// gets the stored value rather than any value mapped from the DTO.
				var old = batiment.TimeStamp;
				Mapper.Map<BatimentMobile, Models.Patrimoine.Batiment>(dto, batiment); 
				batiment.Observations = dto.Observations;

				batiment.TimeStamp = old;

				patrimoine = context.Update(batiment);
				Service.OnUpdated(patrimoine);
			}

			try
			{
				context.SaveChanges();
				AddMobileLog(context, patrimoine, EntityState.Modified, Models.Commun.MobileLogStatus.Success, Service.UtilisateursService, "");
				return CreatePostResponse(Mapper.Map<BatimentMobile>(patrimoine));
			}
			catch (Exception ex)
			{
				// A failed save is still logged, marked as an error, before the exception leaves
				// the method.
				AddMobileLog(context, patrimoine, EntityState.Modified, Models.Commun.MobileLogStatus.Error, Service.UtilisateursService, "");
				throw ex;
			}
		}
	}
}
