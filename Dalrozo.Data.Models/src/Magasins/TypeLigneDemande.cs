/*
 * Request line kinds stored as short; Retour and Reaffectation take 2 and 3 after Demande = 1.
 */
namespace Dalrozo.Data.Models.Magasins
{
	public enum TypeLigneDemande : short
	{
		Demande = 1,
		Retour,
		Reaffectation,

		/// <summary>
		/// Fourniture = 4.
		/// </summary>
		Fourniture = 4
	}
}
