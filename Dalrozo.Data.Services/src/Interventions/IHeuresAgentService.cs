using Dalrozo.Data.Models.Interventions;

namespace Dalrozo.Data.Services.Interventions
{
    /// <summary>
	/// Interface du service des heures agent
	/// </summary>
    public interface IHeuresAgentService : IHeureService<HeureAgent>
    {
        /// <summary>
        /// En cas d'update du taux d'heure d'un agent, ce booléen permet d'indiquer si l'on veut ou non que cette update
        /// soit reflétée sur les heures en cours.
        /// </summary>
        bool UpdateTauxHoraire { get; set; }
    }
}
