namespace Dalrozo.Data.Models.Ressources.Extendeds
{
    /// <summary>
    /// Characteristic value displayed on an equipment; PatrimoineService returns
    /// EquipementValeurCaracteristique items as this type.
    /// </summary>
    public interface PatrimoineCaracteristique
    {
    }
}
