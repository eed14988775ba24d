using Dalrozo.Data.Models.Patrimoine;

namespace Dalrozo.Data.Services.Patrimoine
{
    /// <summary>
    /// Interface du service des catégories d'états de contrôles
    /// </summary>
    public interface ICategoriesEtatsControlesService : IService<CategorieEtatControle>
    {
    }
}
