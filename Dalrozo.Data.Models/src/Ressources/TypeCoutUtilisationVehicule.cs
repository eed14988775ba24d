namespace Dalrozo.Data.Models.Ressources
{
	/// <summary>
	/// The values run from Forfaitaire = 1 to CoutNature = 4.
	/// </summary>
	public enum TypeCoutUtilisationVehicule : short
	{
		Forfaitaire = 1,
		Kilometrique,
		Horaire,
		CoutNature,

		/// <summary>
		/// Aucun = 5, Alphabetique = 6 and TauxNational = 7 are new; the other names reuse existing
		/// values (cost taken from the nature = CoutNature).
		/// </summary>
		Aucun = 5,
		Alphabetique = 6,
		TauxNational = 7,
		Pas_de_cout = Aucun,
		HORAIRE = Horaire,
		KILOMETRE = Kilometrique,
		FORFAITAIRE = Forfaitaire,
		Km = Kilometrique,
		AuKilometre = Kilometrique,
		ParNature = CoutNature,
		ChezLeParticulier = CoutNature
	}
}
