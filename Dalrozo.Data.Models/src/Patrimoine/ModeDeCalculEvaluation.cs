/*
 * Two calculation modes: evaluation starts at None = 0 with Sum = 1, while notation starts at Sum
 * = 0.
 */
namespace Dalrozo.Data.Models.Patrimoine
{
	public enum ModeDeCalculEvaluation
	{ 
		None=0,
		Sum,
		Diff,
		Multiplication,
		Division

	}
	public enum ModeDeCalculNotation
	{
		Sum,
		Multiplication,
		Minimum,
		Maximum,
		Average
	}
}
