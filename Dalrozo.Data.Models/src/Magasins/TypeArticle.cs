/*
 * Article types stored as short: Fourniture = 1 and Prestation = 2; 0 has no name.
 */
namespace Dalrozo.Data.Models.Magasins
{
	public enum TypeArticle : short
	{
		Fourniture = 1,
		Prestation
	}
}
