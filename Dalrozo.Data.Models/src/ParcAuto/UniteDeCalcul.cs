namespace Dalrozo.Data.Models.ParcAuto
{
	/// <summary>
	/// Kilometrique = 1 and Horaire = 2. Zero is not defined.
	/// </summary>
	public enum UniteDeCalcul : short
	{
		Kilometrique = 1,
		Horaire,

		/// <summary>
		/// Other names for the two units; they add no value.
		/// </summary>
		Kilometres = Kilometrique,
		Kilomètre = Kilometrique,
		Heures = Horaire,
		Heure = Horaire
	}
}
