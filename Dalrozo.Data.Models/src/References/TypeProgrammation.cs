/*
 * Scheduling kinds stored as short: Vide = 0, the default, then Urgent = 1 and Programme = 2.
 */
namespace Dalrozo.Data.Models.References
{
	public enum TypeProgrammation : short
	{
		Vide = 0,
		Urgent,
		Programme
	}
}
