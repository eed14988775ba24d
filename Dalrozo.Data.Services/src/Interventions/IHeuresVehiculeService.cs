using Dalrozo.Data.Models.Interventions;

namespace Dalrozo.Data.Services.Interventions
{
    /// <summary>
    /// Interface du service des heures véhicule
    /// </summary>
    public interface IHeuresVehiculeService : IHeureService<HeureVehicule>
    {
    }
}
