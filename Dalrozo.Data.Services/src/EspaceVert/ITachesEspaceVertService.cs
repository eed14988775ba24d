using Dalrozo.Data.Models.EspaceVert;
using Dalrozo.Data.Services.Interventions;

namespace Dalrozo.Data.Services.EspaceVert
{
    /// <summary>
    /// Interface du service des tâches espace vert
    /// </summary>
    public interface ITachesEspaceVertService : ITachesServiceBase<TacheEspaceVert>
    {
    }
}
