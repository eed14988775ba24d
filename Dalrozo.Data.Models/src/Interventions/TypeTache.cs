/*
 * One flag bit per task kind, so a value can combine kinds, e.g. Batiment | Voirie = 5.
 */
using System;



namespace Dalrozo.Data.Models.Interventions


{
	[Flags]
	public enum TypeTache
	{
		Batiment = 1,
		EspaceVert = 2,
		Voirie = 4,
		Administrative = 8
	}
}
