/*
 * Abstract base tying an item to a CaracteristiqueListe by id, hiding the navigation from JSON.
 */
namespace Dalrozo.Data.Models.Commun;

public abstract class ValeurCaracteristiqueListe
{
    public int CaracteristiqueListeId { get; set; }
    
    [Newtonsoft.Json.JsonIgnore]
    public virtual CaracteristiqueListe CaracteristiqueListe { get; set; }
}
