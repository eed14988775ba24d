using Dalrozo.Data.Models.ParcAuto;

namespace Dalrozo.Data.Services.ParcAuto
{
    /// <summary>
    /// Interface du service odata des contrats d'assurance
    /// </summary>
    public interface IContratAssuranceOdataService : IService<ContratAssurance>
    {
    }
}
