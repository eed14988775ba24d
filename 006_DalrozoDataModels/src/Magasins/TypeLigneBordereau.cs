namespace Dalrozo.Data.Models.Magasins
{
	/// <summary>
	/// The implicit values run from Commande = 0 to Transfert = 2.
	/// </summary>
	public enum TypeLigneBordereau
	{
		Commande,
		Sortie,
		Transfert
	}
}
