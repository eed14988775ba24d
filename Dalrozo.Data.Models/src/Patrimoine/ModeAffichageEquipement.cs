namespace Dalrozo.Data.Models.Patrimoine
{
	/// <summary>
	/// The values run from 1 to 3 in the order of the label parts.
	/// </summary>
	public enum ModeAffichageEquipement : short
	{
		LibelleCodeMairie = 1,
		CodeMairieLibelle,
		Libelle,

		/// <summary>
		/// Other names for CodeMairieLibelle (number first, label in brackets).
		/// </summary>
		NumPatrimoineOuLibelle = CodeMairieLibelle,
		NUME_VALEUR = CodeMairieLibelle
	}
}
