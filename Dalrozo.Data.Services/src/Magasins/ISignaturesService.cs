using Dalrozo.Data.Models.Magasins;

namespace Dalrozo.Data.Services.Magasins
{
    /// <summary>
    /// Interface du service des signatures
    /// </summary>
    public interface ISignaturesService : IService<Signature>
    {
    }
}
