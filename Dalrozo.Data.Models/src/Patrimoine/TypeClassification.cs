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
		Element = 2,

		/// <summary>
		/// The kinds added later take the bits 4 to 512.
		/// </summary>
		DOMAINE = 4,
		COMPOSANT = 8,
		Exploitation = 16,
		Specifique = 32,
		Type = 64,
		Valeur = 128,
		Niveau1 = 256,
		Niveau2 = 512
	}
}
