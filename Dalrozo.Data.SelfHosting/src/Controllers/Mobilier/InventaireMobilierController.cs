/*
 * Provides two read-only endpoints for mobilier inventory, one for inventory lines and one for
 * patrimoine, each filtered by a given TypePatrimoine. Both fetch from the inventory service, map
 * the results to BonInventaireLigneCB or PatrimoineCB DTOs with AutoMapper, and wrap the mapped
 * sequence with AsQueryable.
 */
using Dalrozo.Data.Services.Commun;
using Dalrozo.Data.Services.Mobilier;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Net.Http;
using System.Web.Http;
using Dalrozo.Data.DTOs.Commun;
using Dalrozo.Data.DTOs.Mobilier;
using Dalrozo.Data.DTOs.Patrimoine;
using Dalrozo.Data.Models.Mobilier;
using Dalrozo.Data.Models.Patrimoine;
using AutoMapper;
using System.Data.Entity;

namespace Dalrozo.Data.SelfHosting.Controllers.Mobilier
{
    public class InventaireMobilierController : DalrozoApiController
    {
        public InventaireMobilierController(IContext context, IInventaireMobilierService inventaireMobilierService) : base(context)
        {
            Service = inventaireMobilierService;
        }

        private IInventaireMobilierService Service { get; set; }

        [HttpGet, ActionName("Lignes")]
        public IQueryable<BonInventaireLigneCB> GetLignes(TypePatrimoine typePatrimoine)
        {
            // The mapping produces an in-memory sequence, so any query applied to the returned
            // IQueryable runs in memory rather than in the database.
            return Mapper.Map<IEnumerable<BonInventaireLigneCB>>(Service.GetLignes(typePatrimoine)).AsQueryable();
        }

        [HttpGet, ActionName("Patrimoine")]
        public IQueryable<PatrimoineCB> GetPatrimoine(TypePatrimoine typePatrimoine)
        {
            return Mapper.Map<IEnumerable<PatrimoineCB>>(Service.GetPatrimoine(typePatrimoine)).AsQueryable();
        }
    }
}
