using Dalrozo.Data.Models.Batiment;
using Dalrozo.Data.Services.Interventions;

namespace Dalrozo.Data.Services.Batiment
{
    /// <summary>
    /// Interface du service des tâches bâtiment
    /// </summary>
    public interface ITachesBatimentService : ITachesServiceBase<TacheBatiment>
    {
    }
}
