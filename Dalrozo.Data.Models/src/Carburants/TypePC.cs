namespace Dalrozo.Data.Models.Carburants;

/// <summary>
/// Named kinds of fuel record, typed as TypePrise so they compare directly with
/// SPCPrise.TypePrise.
/// </summary>
public static class TypePC
{
    /// <summary>
    /// Counter update (mise à jour kilométrique), i.e. a counter reading.
    /// </summary>
    public const TypePrise MajKm = TypePrise.ReleveCompteur;
}
