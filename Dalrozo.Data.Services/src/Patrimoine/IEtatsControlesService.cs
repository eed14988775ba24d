using Dalrozo.Data.Models.Patrimoine;

namespace Dalrozo.Data.Services.Patrimoine
{
    /// <summary>
    /// Interface du service des états de contrôles
    /// </summary>
    public interface IEtatsControlesService : IService<EtatControle>
    {
    }
}
