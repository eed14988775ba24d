/*
 * Equipment kinds 0 to 3; the uppercase names are aliases, and Vehicule has none.
 */
namespace Dalrozo.Data.Models.References
{
	public enum TypeEquipement
	{
		Batiment,
		EspaceVert,
		Voirie,
		Vehicule,

		BATIMENT = Batiment,
		ESPACEVERT = EspaceVert,
		VOIRIE = Voirie
	}
}
