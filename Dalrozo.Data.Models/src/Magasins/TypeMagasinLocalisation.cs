/*
 * Store location levels from Root = 0 through A_Allee and B_Travee to C_Range = 3.
 */
namespace Dalrozo.Data.Models.Magasins
{
	public enum TypeMagasinLocalisation : short
	{
		Root,
		A_Allee,
		B_Travee,
		C_Range
	}
}
