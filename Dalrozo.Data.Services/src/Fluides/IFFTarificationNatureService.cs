using System;
using System.Linq;
using Dalrozo.Data.Models.Fluides;

namespace Dalrozo.Data.Services.Fluides
{
    /// <summary>
    /// Inetrface de tarification nature
    /// </summary>
    public interface IFFTarificationNatureService : IService<FFTarificationNature>
    {
        /// <summary>
        /// Record set WebAPI
        /// </summary>
        /// <param name="upsizeTs"></param>
        /// <returns></returns>

        IQueryable<FFTarificationNature> GetFFTarificationNature(DateTime? upsizeTs = null);
    }
}
