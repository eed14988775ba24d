/*
 * Supply request kinds as single bits; DemandeFourniture takes 16, the bit after Materiel = 8.
 */
namespace Dalrozo.Data.Models.Magasins

{
	public enum TypeDFO
	{
		Fourniture = 1,
		Habillement = 2,
		Outillage = 4,
		Materiel = 8,

		DemandeFourniture = 16
	}
}
