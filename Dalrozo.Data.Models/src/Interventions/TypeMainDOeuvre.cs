/*
 * Labour kinds stored as short: Travaux = 1 and Chauffeur = 2; 0 has no name.
 */
namespace Dalrozo.Data.Models.Interventions
{
	public enum TypeMainDOeuvre : short
	{
		Travaux = 1,
		Chauffeur

	}
}
