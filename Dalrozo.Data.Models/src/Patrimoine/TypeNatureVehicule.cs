/*
 * Vehicle nature filter: Tous = 0, Vehicule = 1, PetitMateriel = 2; the default value is Tous.
 */
namespace Dalrozo.Data.Models.Patrimoine
{
	public enum TypeNatureVehicule

	{
		Tous = 0,
		Vehicule = 1,
		PetitMateriel = 2

	}
}
