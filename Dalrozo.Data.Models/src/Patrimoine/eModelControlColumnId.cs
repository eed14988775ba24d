/*
 * Column ids of the control model, stored as short: LibelleControle = 0, then
 * LibelleCompletEquipement = 1 up to ServiceAffectation = 9, each one more than the last.
 */
namespace Dalrozo.Data.Models.Patrimoine
{
	public enum eModelControlColumnId :short
	{
		LibelleControle =0,
		LibelleCompletEquipement=0x001,
		IdentifiantEquipement,
		DateDuDernierControle,
		DateDuProchainControle,
		CompteurActuel,
		CompteurProchaineControle,
		Observations,
		Immatriculation,
		ServiceAffectation,

		/// <summary>
		/// Other names for the stored columns above; no new value.
		/// </summary>
		LibelleEquipement = LibelleCompletEquipement,
		DateDernierControle = DateDuDernierControle,
		DateProchainControle = DateDuProchainControle,
		CompteurProchainControle = CompteurProchaineControle,
		/// <summary>
		/// The ControlMetter names map the ten columns one to one, e.g. ControlMetterStatus =
		/// CompteurActuel = 5 and ControlMetterNextControl = CompteurProchaineControle = 6.
		/// </summary>
		ControlMetterStatus = CompteurActuel,
		ControlMetterNextControl = CompteurProchaineControle,
		ControlMetterDateLastControl = DateDuDernierControle,
		ControlMetterDateNextControl = DateDuProchainControle,
		ControlMetterIdentifiant = IdentifiantEquipement,
		ControlMetterEquipement = LibelleCompletEquipement,
		ControlMetterLabelControle = LibelleControle,
		ControlMetterMemo = Observations,
		ControlMetterRegistrationPlate = Immatriculation,
		ControlMetterServiceAffectation = ServiceAffectation
	}
}
