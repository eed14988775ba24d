namespace Dalrozo.Data.Models.Patrimoine
{
	/// <summary>
	/// The orderings take values 1-4. ConfigApplication = 5 names no ordering of its own.
	/// </summary>
	public enum ModeAffichageVehicule : short
	{
		LibelleImmatriculationCodeParc = 1,
		CodeParcImmatriculationLibelle,
		ImmatriculationLibelleCodeParc,
		CodeParcLibelleImmatriculation,
		ConfigApplication,

		/// <summary>
		/// Other names for the stored modes, matched by the order of the parts they display (Num1 is the
		/// fleet code, Num2 the registration); they add no value.
		/// </summary>
		LibelleNum1Num2 = LibelleImmatriculationCodeParc,
		Libelle_Plaque_Immat = LibelleImmatriculationCodeParc,
		Num1LibelleNum2 = CodeParcImmatriculationLibelle,
		Plaque_Immat_Libelle = CodeParcImmatriculationLibelle,
		Num2LibelleNum1 = ImmatriculationLibelleCodeParc,
		Libelle_N_Patrimoine = ImmatriculationLibelleCodeParc,
		N_Patrimoine_Libelle = CodeParcLibelleImmatriculation,
		Default = ConfigApplication,
		A_partir_des_paramètres_de_l_application = ConfigApplication
	}
}
