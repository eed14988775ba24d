using System.Linq;
using Dalrozo.Data.Models.Patrimoine;
using Dalrozo.Data.Services.Patrimoine;

namespace Dalrozo.Data.Services.OpenData
{
    /// <summary>
    /// Equipment of the open-data feed: the active assets, selected as the asset service selects them.
    /// </summary>
    public class EquipementService : Service<Models.Patrimoine.Patrimoine>, IEquipementService
    {
        private IPatrimoineService PatrimoineService { get; }

        public EquipementService(IDbContext dbContext, IPatrimoineService patrimoineService) : base(dbContext)
        {
            PatrimoineService = patrimoineService;
        }

        public IQueryable<Models.Patrimoine.Patrimoine> GetPatrimoineActif()
        {
            return PatrimoineService.GetPatrimoineActif();
        }

        public IQueryable<Models.Patrimoine.Patrimoine> GetPatrimoineActif(TypePatrimoine? type)
        {
            return PatrimoineService.GetPatrimoineActif(type);
        }

        /// <summary>
        /// The key is read as the asset's id or as its SIG code.
        /// </summary>
        public IQueryable<Models.Patrimoine.Patrimoine> GetPatrimoineActif(TypePatrimoine? type, string key)
        {
            int id;
            int.TryParse(key, out id);
            var parCodeSig = PatrimoineService.GetByCodeSIG(key).Select(p => p.Id).ToList();
            return GetPatrimoineActif(type).Where(p => p.Id == id || parCodeSig.Contains(p.Id));
        }
    }
}
