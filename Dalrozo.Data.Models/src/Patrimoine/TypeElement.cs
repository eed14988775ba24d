/*
 * Element kinds 0 to 3 stored as short; GROUPE_ELEMENTS is another name for Groupe = 2.
 */
namespace Dalrozo.Data.Models.Patrimoine
{
	public enum TypeElement : short
	{
		Modele = 0,
		Element = 1,
		Groupe = 2,
		GroupeModele = 3,

		GROUPE_ELEMENTS = Groupe
	}
}
