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
		NaturePatrimoine
	}
}
