using Dalrozo.Data.Services.Configuration;

namespace Dalrozo.Data.Services.Patrimoine
{
    /// <summary>
    /// Interface du service des espaces verts
    /// </summary>
    public interface IEspaceVertService : IService<Models.Patrimoine.EspaceVert>, ISupportUtilisateursService
    {
    }
}
