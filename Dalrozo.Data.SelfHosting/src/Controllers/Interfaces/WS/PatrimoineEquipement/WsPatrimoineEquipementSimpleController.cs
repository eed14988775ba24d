/*
 * Exposes read-only HTTP GET endpoints over equipment records. Each endpoint forwards its
 * query-string arguments unchanged to a matching IPatrimoineService method and returns
 * PatrimoineSimple DTOs. List endpoints pass the service result through the inherited Project
 * helper and return an IQueryable. GetById instead maps a single result with AutoMapper. Actions
 * are told apart by their ActionName, and the controller keeps no state of its own beyond what the
 * base class holds.
 */
using Dalrozo.Data.DTOs.Patrimoine;
using Dalrozo.Data.Models.Patrimoine;
using Dalrozo.Data.SelfHosting.Filters;
using Dalrozo.Data.Services.Patrimoine;
using AutoMapper;
using System.Linq;
using System.Web.Http;
using Unity;

namespace Dalrozo.Data.SelfHosting.Controllers.Interfaces.WS.PatrimoineEquipement
{
    [License("PatrimoineEquipements", false)]
    [IgnoreNullValuesFilter]
    public class WsPatrimoineEquipementSimpleController : DalrozoDTOController<IPatrimoineService, Models.Patrimoine.Patrimoine, PatrimoineSimple>
    {
        /// <summary>
        /// Both dependencies go straight to the base controller, which is where the Service
        /// property used by every action comes from.
        /// </summary>
        public WsPatrimoineEquipementSimpleController(IContext context, IPatrimoineService service) : base(context, service) { }

        [HttpGet]
        [ActionName("Default")]
        [License("Obtenir", false)]
        public override IQueryable<PatrimoineSimple> Get() => Project(Service.GetPatrimoineEquipementsSimpleActifs());

        [HttpGet]
        [ActionName("GetById")]
        [License("Obtenir", false)]
        public PatrimoineSimple GetById([FromUri] int Id) => Mapper.Map<PatrimoineSimple>(Service.GetPatrimoineEquipementSimpleById(Id));

        [HttpGet]
        [ActionName("GetByClassificationId")]
        [License("Obtenir", false)]
        public IQueryable<PatrimoineSimple> GetByClassificationId([FromUri] int ClassificationId1, [FromUri] int? ClassificationId2 = null, [FromUri] int? ClassificationId3 = null, [FromUri] int? ClassificationId4 = null)
            => Project(Service.GetPatrimoineEquipementsSimpleActifsByClassificationId(ClassificationId1, ClassificationId2, ClassificationId3, ClassificationId4));

        [HttpGet]
        [ActionName("GetByValeurCaracteristique")]
        [License("Obtenir", false)]
        public IQueryable<PatrimoineSimple> GetByValeurCaracteristique([FromUri] int CaracteristiqueId1, [FromUri] string ValeurCaracteristique1, [FromUri] int? CaracteristiqueId2 = null, [FromUri] string ValeurCaracteristique2 = null, [FromUri] int? CaracteristiqueId3 = null, [FromUri] string ValeurCaracteristique3 = null)
            => Project(Service.GetPatrimoineEquipementsSimpleActifsByValeurCaracteristique(CaracteristiqueId1, ValeurCaracteristique1, CaracteristiqueId2, ValeurCaracteristique2, CaracteristiqueId3, ValeurCaracteristique3));

        [HttpGet]
        [ActionName("GetByBonsRoleTiers")]
        [License("Obtenir", false)]
        public IQueryable<PatrimoineSimple> GetByBonsRoleTiers([FromUri] int TiersId1, [FromUri] int RoleId1, [FromUri] int? TiersId2 = null, [FromUri] int? RoleId2 = null, [FromUri] int? TiersId3 = null, [FromUri] int? RoleId3 = null)
            => Project(Service.GetPatrimoineEquipementsSimpleActifsByBonsRoleTiers(TiersId1, RoleId1, TiersId2, RoleId2, TiersId3, RoleId3));

        [HttpGet]
        [ActionName("GetByCriteres")]
        [License("Obtenir", false)]
        public IQueryable<PatrimoineSimple> GetByCriteres([FromUri] int? TypePatrimoineId = null, [FromUri] int? NaturePatrimoineId = null, [FromUri] string NumeroPatrimoine1 = null, [FromUri] string NumeroPatrimoine2 = null, [FromUri] int? QuartierId = null, [FromUri] int? SecteurId = null, [FromUri] int? ClassificationId1 = null, [FromUri] int? ClassificationId2 = null, [FromUri] string CodeSIG = null, [FromUri] int? CaracteristiqueId1 = null, [FromUri] string ValeurCaracteristique1 = null, [FromUri] int? CaracteristiqueId2 = null, [FromUri] string ValeurCaracteristique2 = null, [FromUri] int? TiersId1 = null, [FromUri] int? RoleId1 = null, [FromUri] int? TiersId2 = null, [FromUri] int? RoleId2 = null, [FromUri] string LibelleComplet=null, [FromUri] bool InclureSousEquipements = false)
            => Project(Service.GetPatrimoineEquipementsSimpleActifsByCriteres(TypePatrimoineId, NaturePatrimoineId, NumeroPatrimoine1, NumeroPatrimoine2, QuartierId, SecteurId, ClassificationId1, ClassificationId2, CodeSIG, CaracteristiqueId1, ValeurCaracteristique1, CaracteristiqueId2, ValeurCaracteristique2, TiersId1, RoleId1, TiersId2, RoleId2, LibelleComplet, InclureSousEquipements));
    }
}
