using Dalrozo.Data.Services.Configuration;

namespace Dalrozo.Data.Services.Patrimoine
{
    /// <summary>
    /// Interface du service des bâtiments
    /// </summary>
    public interface IBatimentService : IService<Models.Patrimoine.Batiment>, ISupportUtilisateursService
    {
    }
}
