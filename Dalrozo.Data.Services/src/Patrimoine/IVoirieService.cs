using Dalrozo.Data.Services.Configuration;

namespace Dalrozo.Data.Services.Patrimoine
{
    /// <summary>
    /// Interface du service des voiries
    /// </summary>
    public interface IVoirieService : IService<Models.Patrimoine.Voirie>, ISupportUtilisateursService
    {
    }
}
