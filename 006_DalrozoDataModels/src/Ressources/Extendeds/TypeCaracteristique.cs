namespace Dalrozo.Data.Models.Ressources.Extendeds
{
    /// <summary>
    /// Kind of a characteristic, as compared when its value is displayed.
    /// </summary>
    public enum TypeCaracteristique
    {
        Date
    }
}
