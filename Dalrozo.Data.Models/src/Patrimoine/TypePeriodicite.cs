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
		AnnuelleAvancee,

		/// <summary>
		/// Journaliere (15) to ValeurSupplementaire (21) must stay contiguous: PeriodiciteService treats
		/// that range as the counter-based kinds. Chaque1ET3 (22) to AucunRepetitionAuDebut (35) follow.
		/// The last names are other names for existing values.
		/// </summary>
		Journaliere,
		HebdomadaireDepuisDernierControle,
		MensuelleDepuisDernierControle,
		AnnuelleDepuisDernierControle,
		Continue,
		ValeurUnique,
		ValeurSupplementaire,
		Chaque1ET3,
		Chaque1ERDuMoisAAnnuelle,
		PeriodiqueMoisEnMois,
		PeriodiqueSemestreEnSemestre,
		PeriodiqueAnneeEnAnnee,
		PeriodiqueSemaineEnSemaine,
		PeriodiqueJourEnJour,
		PeriodiqueJour,
		PeriodiqueJourEnJourAvecReset,
		PeriodiqueMoisEnMois2,
		PeriodiqueMoisEnMois3,
		PeriodiqueJourDansMois,
		AucunRepetitionAuDebut,
		Quotidienne = Journalière,
		Jour = Journalière,
		Mois = Mensuelle,
		Trimestre = Trimestrielle,
		Semestre = Semestrielle,
		Annee = Annuelle,
		Kilometres = Km,
		MilleDistance = Km,
		Heures = CompteurHoraire,
		MilleHeure = CompteurHoraire
	}
}
