using System;



namespace Dalrozo.Data.Models.Ressources


{
	/// <summary>
	/// Single-bit flags. All nine combined give 511.
	/// </summary>
	[Flags]
	public enum TypeTiers
	{
		Collectivité = 1,
		Service = 2,
		Agent = 4,
		Fournisseur = 8,
		Association = 16,
		ContactFournisseur = 32,
		ContactAssociation = 64,
		DiversTiers = 128,
		Organisme = 256,

		/// <summary>
		/// Aucun is 0 (no bit). Collectivite is another name for Collectivité; TechnicienInterfAPC and
		/// Interne (the agents the QUARITO sync creates) are other names for Agent.
		/// </summary>
		Aucun = 0,
		TechnicienInterfAPC = Agent,
		Interne = Agent,
		Collectivite = Collectivité
	}
}
