/*
 * Serves default characteristic values as mobile DTOs through the generic controller, and adds two
 * patrimoine-scoped GET actions.
 */
using Dalrozo.Data.DTOs.Commun;
using Dalrozo.Data.Models.Commun;
using Dalrozo.Data.Services.Patrimoine;
using Dalrozo.Data.SelfHosting.Filters;
using AutoMapper;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Net.Http;
using System.Web.Http;

namespace Dalrozo.Data.SelfHosting.Controllers.Patrimoine
{
    [IgnoreNullValuesFilter]
    public class CaracteristiqueValeurDefautController : DalrozoDTOController<ICaracteristiqueValeurDefautService, CaracteristiqueValeurDefaut, CaracteristiqueValeurDefautMobile>
    {
        public CaracteristiqueValeurDefautController(IContext context, ICaracteristiqueValeurDefautService service) : base(context, service)
        {
        }

        [HttpGet, ActionName("Patrimoine")]
        public virtual IQueryable<CaracteristiqueValeurDefaut> GetPatrimoineCaracteristiqueValeursDefaut(DateTime? upsizeTs = null)
        {
            return Service.GetPatrimoineCaracteristiqueValeursDefaut(upsizeTs);
        }

        [HttpGet, ActionName("PatrimoineIdentifiers")]
        public IQueryable<KeyValuePair<string, ICollection<int>>> GetPatrimoineCategoriesIdentifiers()
        {
            // Calls the query with upsizeTs left null and hands the result to the base
            // GetIdentifiers, which builds the key and id-list pairs.
            return GetIdentifiers(GetPatrimoineCaracteristiqueValeursDefaut());
        }
    }
}
