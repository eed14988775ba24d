/*
 * SallePret = 3 holds bits 1 and 2 together, so HasFlag(SallePret) needs both bits, while the
 * other members are the single bits 8, 16 and 32.
 */
using System;



namespace Dalrozo.Data.Models.Patrimoine


{
	[Flags]
	public enum TypeListePatrimoine
	{				
		Vehicule = 8,
		SallePret = 3,

		PatrimoineMobile = 16,
		Epi = 32
	}
}
