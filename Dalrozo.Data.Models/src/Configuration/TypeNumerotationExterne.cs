namespace Dalrozo.Data.Models.Configuration
{
	/// <summary>
	/// None = 0 is the default. The values run from 0 to PatrimoineVoirie = 6.
	/// </summary>
	public enum TypeNumerotationExterne : short
	{
		None,
		NumeroDossierSinistre,
		NumeroMvtBauxRecette,
		NumeroMvtBauxDepense,
		PatrimoineBatiment,
		PatrimoineEspaceVert,
		PatrimoineVoirie,

		/// <summary>
		/// Other names used by the mappings; they add no value.
		/// </summary>
		BatimentNumeroExterne = PatrimoineBatiment,
		EV = PatrimoineEspaceVert,
		VOIRIE = PatrimoineVoirie
	}
}
