/*
 * Flag bits 4, 8 and 32 for voucher kinds; the bits 1, 2 and 16 have no name.
 */
using System;



namespace Dalrozo.Data.Models.Interventions


{

	[Flags]
	public enum TypeBon
	{
		Intervention = 4,
		PPA = 8,
		ORV = 32
	}
}
