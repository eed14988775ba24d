using Dalrozo.Data.Models.Magasins;

namespace Dalrozo.Data.Services.Magasins
{
    /// <summary>
    /// Interface du service des taux de TVA
    /// </summary>
    public interface ITauxDeTVAService : IService<TauxDeTVA>
    {
    }
}
