using System;



namespace Dalrozo.Data.Models.Patrimoine


{
	/// <summary>
	/// Single-bit flags. For example, Batiment | EspaceVert | Voirie = 7.
	/// </summary>
	[Flags]
	public enum TypePatrimoine
	{

		Batiment = 1,
		EspaceVert = 2,
		Voirie = 4,

		Vehicule = 8,
		ElementDeclaratif  = 16,
		Habillement = 32,
		Outillage = 64,
		Materiel = 128,
		Controle = 256,
		Site = 512
	}
}
