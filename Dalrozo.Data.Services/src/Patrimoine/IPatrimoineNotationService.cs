using Dalrozo.Data.Models.Patrimoine;

namespace Dalrozo.Data.Services.Patrimoine
{
    /// <summary>
    /// Interface du service des notations de patrimoine
    /// </summary>
    public interface IPatrimoineNotationService : IService<PatrimoineNotation>
    {
    }
}
