/*
 * Two detail label kinds, 0 and 1; the uppercase names are aliases of them.
 */
namespace Dalrozo.Data.Models.Patrimoine
{
	public enum LibellePatrimoineDetailType
	{
		Texte,
		Caracteristique,

		TEXTE = Texte,
		CARACTERISTIQUE = Caracteristique
	}
}
