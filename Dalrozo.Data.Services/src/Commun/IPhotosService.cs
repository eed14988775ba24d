using Dalrozo.Data.Models.Commun;

namespace Dalrozo.Data.Services.Commun
{
    /// <summary>
    /// Interface du service des photos
    /// </summary>
    public interface IPhotosService : IService<Photo>
    {
    }
}
