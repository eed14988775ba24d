/*
 * Serves Patrimoine records as PatrimoineMobile DTOs through DalrozoDTOController, with
 * IgnoreNullValuesFilter applied. It replaces the base query with the service's active equipment
 * that has no characteristics.
 */
using Dalrozo.Data.DTOs.Patrimoine;
using Dalrozo.Data.Models.Patrimoine;
using Dalrozo.Data.SelfHosting.Filters;
using Dalrozo.Data.Services.Patrimoine;

using System;
using System.Linq;

using PatrimoineModel = Dalrozo.Data.Models.Patrimoine.Patrimoine;

namespace Dalrozo.Data.SelfHosting.Controllers.Patrimoine
{
    [IgnoreNullValuesFilter]
    public class PatrimoineMobileSansCaracteristiqueController : DalrozoDTOController<IPatrimoineService, PatrimoineModel, PatrimoineMobile>
    {
        public PatrimoineMobileSansCaracteristiqueController(IContext context, IPatrimoineService service) : base(context, service)
        {
        }

        /// <summary>
        /// upsizeTs is ignored, so every call returns the full set whatever timestamp is passed.
        /// </summary>
        protected override IQueryable<PatrimoineModel> Queries(DateTime? upsizeTs = null)
        {
            return Service.GetEquipementsActifsSansCaracteristiques();
        }

        /// <summary>
        /// The count also ignores upsizeTs and comes from a separate service call, so it need not
        /// equal the number of rows Queries returns.
        /// </summary>
        public override int GetCount(DateTime? upsizeTs = null)
        {
            return Service.GetEquipementsActifsCount();
        }
    }
}
