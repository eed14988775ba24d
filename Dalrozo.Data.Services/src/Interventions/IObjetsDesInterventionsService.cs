using Dalrozo.Data.Models.Interventions;

namespace Dalrozo.Data.Services.Interventions
{
    /// <summary>
    /// Interface du service des objets des interventions
    /// </summary>
    public interface IObjetsDesInterventionsService : IService<ObjetIntervention>
    {
    }
}
