/*
 * Serves tâches to mobile clients as TacheMobile DTOs through the generic DTO controller,
 * narrowing reads to the service's non-terminated tâches. GetCount is overridden with the
 * service's non-terminated count, which receives the same upsizeTs as the list query.
 */
using Dalrozo.Data.Models;
using Dalrozo.Data.DTOs.Interventions;
using Dalrozo.Data.Services.Interventions;
using Dalrozo.Data.SelfHosting.Filters;
using System;
using System.Data.Entity;
using System.Linq;
using System.Net.Http;
using System.Web.Http;
using Dalrozo.Data.Models.Interventions;
using AutoMapper;
using Dalrozo.Data.DTOs.Commun;
using Dalrozo.Data.Services.Commun;

namespace Dalrozo.Data.SelfHosting.Controllers.Intervention
{
    [IgnoreNullValuesFilter]
    public class TachesMobileController : DalrozoDTOController<ITachesService, Tache, TacheMobile>
    {
        public TachesMobileController(IContext context, ITachesService tachesService) : base(context, tachesService)
        {
        }

        protected override IQueryable<Tache> Queries(DateTime? upsizeTs)
        {
            return Service.GetTachesNonTermines(upsizeTs);
        }

        public override int GetCount(DateTime? upsizeTs = null)
        {
            return Service.GetTachesNonTerminesCount(upsizeTs);
        }
    }
}
