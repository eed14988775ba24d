using System.Linq;
using Dalrozo.Data.Models.Magasins;
using Dalrozo.Data.Models.Mobilier;
using Dalrozo.Data.Models.Patrimoine;

namespace Dalrozo.Data.Services.Mobilier
{
    public class InventaireMobilierService : Service, IInventaireMobilierService
    {
        public InventaireMobilierService(IDbContext dbContext)
            : base(dbContext)
        {
        }

        public IQueryable<BonInventaireLigne> GetLignes(TypePatrimoine typePatrimoine = TypePatrimoine.Mobilier)
        {
            // ToList loads every line of every open sheet; the type tests then run in memory on
            // lazily loaded navigations. A Lot is also kept when its parent equipment matches.
            return Set<BonInventaireLigne>().Where(bil => bil.BonInventaire.EtatInventaire == EtatInventaire.Ouvert).ToList().Where(bil =>
                bil.PatrimoineIdOrigine != null && (
                    (bil.PatrimoineOrigine.TypePatrimoine & typePatrimoine) > 0 || 
                    (bil.PatrimoineOrigine.TypePatrimoine == TypePatrimoine.Lot && bil.PatrimoineOrigine.AffectationCourante != null && bil.PatrimoineOrigine.AffectationCourante.EquipementParent != null && (bil.PatrimoineOrigine.AffectationCourante.EquipementParent.TypePatrimoine & typePatrimoine) > 0))
            ).AsQueryable();
        }

        public IQueryable<Models.Patrimoine.Patrimoine> GetPatrimoine(TypePatrimoine typePatrimoine = TypePatrimoine.Mobilier)
        {
            // Distinct is by reference, so it relies on the context returning one instance per
            // asset.
            return GetLignes(typePatrimoine).Select(bil => bil.PatrimoineOrigine).Distinct();
        }
    }
}
