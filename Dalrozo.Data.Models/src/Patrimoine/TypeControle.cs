/*
 * Two control kinds, Controle = 0 and Groupe = 1; the default value is Controle.
 */
namespace Dalrozo.Data.Models.Patrimoine
{
	public enum TypeControle
	{
		Controle,
		Groupe
	}
}
