namespace Dalrozo.Data.Models.Configuration
{
	/// <summary>
	/// The implicit values run from Aucun = 0 to NaturePatrimoine = 4. Add new formats at the end
	/// only.
	/// </summary>
	public enum TypeFormatNumerotationExterne : short
	{
		Aucun,
		Anneesur4,
		Anneesur2,
		AnneeMois,
		NaturePatrimoine,

		/// <summary>
		/// Other names for the stored formats; they add no value.
		/// </summary>
		ANNEE = Anneesur4,
		ANNEE_ANNEE = Anneesur2,
		ANNEE_MOIS = AnneeMois,
		ANNEE_NP = NaturePatrimoine
	}
}
