namespace Dalrozo.Data.Models.HOM
{
    /// <summary>
    /// Characteristic model ids used by the clothing, tools and equipment features; callers cast
    /// the value to int to compare it with Caracteristique.ModeleCaracteristiqueId.
    /// </summary>
    public enum ModeleCaracteristiqueId
    {
        ACTIVATION_CODEGEST = 1
    }
}
