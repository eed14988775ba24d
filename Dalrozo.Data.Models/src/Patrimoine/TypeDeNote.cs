/*
 * Note kinds numbered 0 to 2; the default value is Note.
 */
namespace Dalrozo.Data.Models.Patrimoine
{
	public enum TypeDeNote
	{
		Note,
		Valeur,
		ValeurDeCaracteristique
	}
}
