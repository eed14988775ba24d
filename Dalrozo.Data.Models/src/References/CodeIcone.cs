/*
 * Icon codes run in sequence rather than single bits: Element to EspaceVert are 1 to 4 and
 * Controle to Habillement 6 to 10, so Voirie = 3 equals Element | Batiment.
 */
using System;



namespace Dalrozo.Data.Models.References
{
	[Flags]
	public enum CodeIcone

	{
		Vide = 0,
		Element,
		Batiment,
		Voirie,
		EspaceVert,
		Controle=6,
		Vehicule,
		Materiel,
		Outillage,
		Habillement,
		Patrimoine = 12,
		Site = 15
	}
}
