using Dalrozo.Data.Models.Voirie;
using Dalrozo.Data.Services.Interventions;

namespace Dalrozo.Data.Services.Voirie
{
    /// <summary>
    /// Interface du service des tâches voirie
    /// </summary>
    public interface ITachesVoirieService : ITachesServiceBase<TacheVoirie>
    {
    }
}
