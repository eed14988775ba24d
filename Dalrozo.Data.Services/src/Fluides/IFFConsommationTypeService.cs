using Dalrozo.Data.Models.Fluides;
using System;
using System.Linq;

namespace Dalrozo.Data.Services.Fluides
{
    /// <summary>
    /// Interface de consommation type
    /// </summary>
    public interface IFFConsommationTypeService : IService<FFConsommationType>
    {
        /// <summary>
        /// Récupére les consommations type depuis une date de upsize
        /// </summary>
        /// <param name="upsizeTs"></param>
        /// <returns></returns>
        IQueryable<FFConsommationType> GetFFConsommationType(DateTime? upsizeTs = null);
	}
}
