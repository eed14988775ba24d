using Dalrozo.Data.Models.Patrimoine;

namespace Dalrozo.Data.Services.Patrimoine
{
    /// <summary>
    /// Interface du service des éléments déclaratifs
    /// </summary>
    public interface IElementDeclaratifPatrimoineService : IPatrimoineServiceBase<ElementDeclaratifPatrimoine>
    {
    }
}
