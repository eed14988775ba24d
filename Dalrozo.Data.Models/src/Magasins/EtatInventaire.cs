namespace Dalrozo.Data.Models.Magasins
{
	public enum EtatInventaire : short
	{
		/// <summary>
		/// Zero matches no state, so an uninitialised value is neither EnCours nor Termine.
		/// </summary>
		EnCours = 1,
		Termine = 2,

		/// <summary>
		/// Open inventory, the one in progress.
		/// </summary>
		Ouvert = EnCours
	}
}
