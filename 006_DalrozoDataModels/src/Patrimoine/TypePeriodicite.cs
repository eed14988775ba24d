namespace Dalrozo.Data.Models.Patrimoine
{
	/// <summary>
	/// The implicit values run from 0 (Journalière) to 14 (AnnuelleAvancee). Append only.
	/// </summary>
	public enum TypePeriodicite:short
	{
		Journalière,
		Hebdomadaire,
		Mensuelle,
		Annuelle,
		Ponctuelle,
		Km,
		JournalièreRégénérée,
		HebdomadaireRégénérée,
		MensuelleRégénérée,
		AnnuelleRégénérée,
		CompteurHoraire,		
		Trimestrielle,		
		Semestrielle,
		MensuelleAvancee,
		AnnuelleAvancee
	}
}
