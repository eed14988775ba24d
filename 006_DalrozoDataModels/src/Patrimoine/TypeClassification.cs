using System;



namespace Dalrozo.Data.Models.Patrimoine


{
	/// <summary>
	/// Groupe is 0, so HasFlag(Groupe) is true for every value.
	/// </summary>
	[Flags]
	public enum TypeClassification
	{
		Groupe = 0,
		PremierElement = 1,
		Element = 2
	}
}
