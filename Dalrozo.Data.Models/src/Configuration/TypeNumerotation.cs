namespace Dalrozo.Data.Models.Configuration
{
	/// <summary>
	/// Stored as short: AnneeMoisNumero = 0 and AnneeNumero = 1.
	/// </summary>
	public enum TypeNumerotation : short
	{
		/// <summary>
		/// Valeur std : annee-mois-lincrement
		/// </summary>
		AnneeMoisNumero,
		/// <summary>
		///  Valeur : annee-increment
		/// </summary>
		AnneeNumero
	}
}
