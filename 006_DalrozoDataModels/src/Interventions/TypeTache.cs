using System;



namespace Dalrozo.Data.Models.Interventions


{
	/// <summary>
	/// Each bit is a task kind. All four together give 15.
	/// </summary>
	[Flags]
	public enum TypeTache
	{
		Batiment = 1,
		EspaceVert = 2,
		Voirie = 4,
		Administrative = 8,

		/// <summary>
		/// Work-order kinds take the next bits, 16 to 128.
		/// </summary>
		TacheDepannage = 16,
		TacheEntretienPlanifie = 32,
		TacheGrosEntretien = 64,
		FluxEntretien = 128
	}
}
