/*
 * Classification system codes: 1 to 5 are contiguous, then Quartier, Secteur and ModeleVehicule
 * take 10 to 12.
 */
namespace Dalrozo.Data.Models.Patrimoine
{
	public enum SystemCodeClassification
	{
		Patrimoine = 1,
		Batiment = 2,
		EspaceVert = 3,
		Voirie = 4,
		Vehicule = 5,
		Quartier = 10,
		Secteur = 11,
		ModeleVehicule = 12,
	}
}
