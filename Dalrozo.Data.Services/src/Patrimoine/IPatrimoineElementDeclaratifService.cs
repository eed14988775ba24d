using Dalrozo.Data.Models.Patrimoine;

namespace Dalrozo.Data.Services.Patrimoine
{
    /// <summary>
    /// Interface du service des éléments déclaratifs des patrimoines
    /// </summary>
    public interface IPatrimoineElementDeclaratifService : IService<PatrimoineElementDeclaratif>
    {
    }
}
