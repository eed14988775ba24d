namespace Dalrozo.Data.Models.Ressources.Extendeds
{
    /// <summary>
    /// Equipment row of the grids (referential and entry grids); PatrimoineService returns
    /// PatrimoineEquipement items as this type.
    /// </summary>
    public interface EquipementProxy
    {
    }
}
