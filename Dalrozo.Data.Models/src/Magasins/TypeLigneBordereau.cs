namespace Dalrozo.Data.Models.Magasins
{
	/// <summary>
	/// The implicit values run from Commande = 0 to Transfert = 2.
	/// </summary>
	public enum TypeLigneBordereau
	{
		Commande,
		Sortie,
		Transfert,

		/// <summary>
		/// Other names for the three line types; they add no value.
		/// </summary>
		LIGNE_DE_COMMANDE = Commande,
		LIGNE_DE_SORTIE = Sortie,
		LIGNE_DE_TRANSFERT = Transfert
	}
}
