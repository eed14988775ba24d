using Dalrozo.Data.Models.Interventions;
using System.Collections.Generic;

namespace Dalrozo.Data.Services.Interventions
{
    /// <summary>
	/// Interface du service des diverses fournitures
	/// </summary>
	public interface IDiversFournituresService : IService<DiversFourniture>
    {
        /// <summary>
        /// Récupère par Id en AsNoTracking
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        DiversFourniture GetByIdAsNoTracking(int id);

        /// <summary>
        /// Récupére la liste des diverses fournitures à synchroniser pour DalrozoMobile
        /// </summary>
        List<DiversFourniture> GetDiversFournitureForSynchroDalrozoMobile(List<int> bonDeTravauxIds, List<int> ordreDeReparationIds, List<int> tacheIds);
    }
}
