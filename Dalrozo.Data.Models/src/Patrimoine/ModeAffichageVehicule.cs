/*
 * Vehicle label orders 1 to 4, then ConfigApplication takes 5; 0 has no name.
 */
namespace Dalrozo.Data.Models.Patrimoine
{
	public enum ModeAffichageVehicule : short
	{
		LibelleImmatriculationCodeParc = 1,
		CodeParcImmatriculationLibelle,
		ImmatriculationLibelleCodeParc,
		CodeParcLibelleImmatriculation,
		ConfigApplication
	}
}
