/*
 * Serves active equipment patrimoine to mobile clients as PatrimoineMobile DTOs, with create,
 * update and delete enabled. An extra action looks up one equipment by its NumeroPatrimoine1 and
 * fills Latitude and Longitude from its characteristics. Photo delegates to the service with the
 * current request.
 */
using Dalrozo.Data.Models.Patrimoine;
using Dalrozo.Data.DTOs.Commun;
using Dalrozo.Data.DTOs.Patrimoine;
using Dalrozo.Data.Services.Patrimoine;
using Dalrozo.Data.SelfHosting.Filters;
using AutoMapper;
using Microsoft.AspNet.OData;
using Microsoft.AspNet.OData.Query;
using Microsoft.OData.Edm;
using System;
using System.Data.Entity;
using System.Linq;
using System.Net.Http;
using System.Web.Http;
using System.Web.Http.Results;
using Dalrozo.Data.Services.Commun;

namespace Dalrozo.Data.SelfHosting.Controllers.Patrimoine
{
    [IgnoreNullValuesFilter]
    public class PatrimoineMobileController : DalrozoDTOController<IPatrimoineService, Dalrozo.Data.Models.Patrimoine.Patrimoine, PatrimoineMobile>
    {
        public PatrimoineMobileController(IContext context, IPatrimoineService service) : base(context, service)
        {
        }

        protected override bool CanPost { get { return true; } }
        protected override bool CanPut { get { return true; } }
        protected override bool CanDelete { get { return true; } }
        protected override IQueryable<Dalrozo.Data.Models.Patrimoine.Patrimoine> Queries(DateTime? upsizeTs)
        {
            // Both the list and its count ignore upsizeTs and use the service's active-equipment
            // queries.
            return Service.GetEquipementsActifs();
        }

        public override int GetCount(DateTime? upsizeTs = null)
        {
            return Service.GetEquipementsActifsCount();
        }

        [HttpGet, ActionName("GetEquipementByNumeroPatrimoine1")]
        public EquipementMobile GetEquipementByNumeroPatrimoine1(string numeroPatrimoine1)
        {
            var patrimoineEquipement = Service.GetEquipementByNumeroPatrimoine1(numeroPatrimoine1);
            if (patrimoineEquipement != null)
            {
                var retDto = Mapper.Map<PatrimoineEquipement, EquipementMobile>(patrimoineEquipement);
                // Latitude comes from the first characteristic whose CaracteristiqueId is 182, 207
                // or 308, and longitude from the first with 183, 208 or 309. If none is found, the
                // field keeps whatever the mapping gave it.
                var caracLatitude = retDto.Caracteristiques.FirstOrDefault(x => x.CaracteristiqueId == 182 || x.CaracteristiqueId == 207 || x.CaracteristiqueId == 308);
                var caracLongitude = retDto.Caracteristiques.FirstOrDefault(x => x.CaracteristiqueId == 183 || x.CaracteristiqueId == 208 || x.CaracteristiqueId == 309);
                if (caracLatitude != null)
                    retDto.Latitude = caracLatitude.ValeurNumerique;
                if (caracLongitude != null)
                    retDto.Longitude = caracLongitude.ValeurNumerique;

                return retDto;
            }

            // When no equipment has that number, the action returns null rather than an error.
            return null;
        }

        [HttpGet, ActionName("Photo")]
        public HttpResponseMessage GetPhoto(int id)
        {
            return Service.GetPhoto(Request, id);
        }
    }
}
