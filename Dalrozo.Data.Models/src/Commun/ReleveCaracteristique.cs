namespace Dalrozo.Data.Models.Commun;

/// <summary>
/// Base for rows that point at one dated reading of a characteristic.
/// </summary>
public abstract class ReleveCaracteristique
{
    public int ValeurCaracteristiqueReleveId { get; set; }
    public virtual ValeurCaracteristiqueReleve ValeurCaracteristiqueReleve { get; set; }
}
