/*
 * Article natures as single bits from 1 to 128, stored as short, so Consommable | Outillage is 10.
 */
namespace Dalrozo.Data.Models.Magasins
{
	public enum NatureArticle : short
	{
		Prestation = 1,
		Consommable = 2,
		Habillement = 4,
		Outillage = 8,
		Materiel = 16,
		Fleurissement = 32,
		Pepiniere =64,
		Clef=128
	}
}
