namespace Dalrozo.Data.Models.Patrimoine
{
	/// <summary>
	/// LibelleCompletEquipement is 1, so the following columns take 2 to 9 (ServiceAffectation).
	/// </summary>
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
		ServiceAffectation
	}
}
