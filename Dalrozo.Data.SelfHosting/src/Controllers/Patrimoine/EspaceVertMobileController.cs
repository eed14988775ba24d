/*
 * Handles mobile updates to an EspaceVert record. Each PUT either archives it as of today's date
 * or copies the DTO onto the stored entity. It then saves the context and writes a mobile log
 * entry marked success or failure. CanPost and CanDelete return false, leaving Put as the only
 * write action defined here.
 */
using Dalrozo.Data.DTOs.Patrimoine;
using Dalrozo.Data.Models;
using Dalrozo.Data.Models.Patrimoine;
using Dalrozo.Data.SelfHosting.Filters;
using Dalrozo.Data.Services.Configuration;
using Dalrozo.Data.Services.Patrimoine;
using AutoMapper;
using System;
using System.Net.Http;
using System.Web.Http;

namespace Dalrozo.Data.SelfHosting.Controllers.Patrimoine
{
    [IgnoreNullValuesFilter]
    public class EspaceVertMobileController : DalrozoDTOController<IEspaceVertService, Models.Patrimoine.EspaceVert, EspaceVertMobile>
    {
        public EspaceVertMobileController(IContext context, IEspaceVertService service)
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
        public override System.Net.Http.HttpResponseMessage Put(EspaceVertMobile dto)
        {
            if (!CanPut)
            {
                throw new NotImplementedException();
            }

            var context = Context;
            Models.Patrimoine.EspaceVert patrimoine;
            // When ArchiveMobile is set, no field from the DTO is copied. Archiver receives the
            // local date with the time cleared, and a null result throws before any save.
            if (dto.ArchiveMobile)
            {
                patrimoine = dto.Archiver(context, DateTime.Now.Date);
                if (patrimoine == null)
                    throw new Exception(Strings.Archivage + " : " + Strings.AucunPatrimoineNeCorrespondACetIdentifiant);
            }
            else
            {
                var espaceVert = Service.GetById(dto.Id);

                // The TimeStamp read before mapping is written back afterwards, so the entity
                // keeps its stored value whatever the DTO held.
                var old = espaceVert.TimeStamp;
                Mapper.Map<EspaceVertMobile, Models.Patrimoine.EspaceVert>(dto, espaceVert);
                // Observations is assigned directly after the mapping, so it ends up equal to the
                // DTO's value, even a null one.
                espaceVert.Observations = dto.Observations;
                espaceVert.TimeStamp = old;

                patrimoine = context.Update(espaceVert);
                Service.OnUpdated(patrimoine);
            }



            try
            {
                // SaveChanges runs inside the try, so a failure is recorded by AddMobileLog as a
                // Modified change, just as a success is, before the exception leaves the method.
                context.SaveChanges();
                AddMobileLog(context, patrimoine, EntityState.Modified, Models.Commun.MobileLogStatus.Success, Service.UtilisateursService, "");
                return CreatePostResponse(Mapper.Map<EspaceVertMobile>(patrimoine));
            }
            catch (Exception ex)
            {
                AddMobileLog(context, patrimoine, EntityState.Modified, Models.Commun.MobileLogStatus.Error, Service.UtilisateursService, "");
                throw ex;
            }
        }
    }
}
