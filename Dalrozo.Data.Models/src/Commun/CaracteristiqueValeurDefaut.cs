/*
 * A ValeurCaracteristique that may point to an element through ElementDeclaratifId.
 */
namespace Dalrozo.Data.Models.Commun;

public class CaracteristiqueValeurDefaut : ValeurCaracteristique
{
    public int? ElementDeclaratifId { get; set; }
}
