/*
 * Exposes MarcheExercice through the generic Service base; the constructor only forwards the
 * context.
 */
using Dalrozo.Data.Models.Achats;

namespace Dalrozo.Data.Services.Achats
{
    public interface  IMarcheExerciceService : IService<MarcheExercice>
    {
    }

    public class MarcheExerciceService : Service<MarcheExercice>, IMarcheExerciceService
    {
        public MarcheExerciceService(IDbContext dbContext) : base(dbContext)
        {
        }
    }
}
