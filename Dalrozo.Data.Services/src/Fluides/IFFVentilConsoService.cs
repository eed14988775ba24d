using Dalrozo.Data.Models.Fluides;
using System;
using System.Linq;

namespace Dalrozo.Data.Services.Fluides
{
    /// <summary>
	/// Interface de ventilation conso
	/// </summary>
	public interface IFFVentilConsoService : IService<FFVentilConso>
    {
        /// <summary>
        /// Vurvey des ventilations de consommation pour le web API
        /// </summary>
        /// <returns></returns>
        IQueryable<FFVentilConso> GetFFVentilConso(DateTime? upsizeTs = null);
    }
}
