namespace Dalrozo.Data.Models.Ressources.Extendeds
{
    /// <summary>
    /// Patrimoine row of the grids (referential and HOM entry grids); PatrimoineService returns
    /// PatrimoineDalrozoDb and PatrimoineArticle items as this type.
    /// </summary>
    public interface PatrimoineProxy
    {
    }
}
