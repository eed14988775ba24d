namespace Dalrozo.Data.Models.Configuration
{
	/// <summary>
	/// Module codes are multiples of 1000 in the main list; the last two, 420001 and 480001, sit
	/// just above Contrat and Baux.
	/// </summary>
	public enum ModuleId
	{
		TC = 104000,
		Achat = 110000,
		Budget = 120000,
		HOM = 130000,
		Intervention = 140000,
		Stock = 150000,
		References = 160000,
		Ressources = 170000,
		Statistiques = 180000,
		Patrimoine = 410000,
		Contrat = 420000,
		Fluides = 440000,
		Baux = 480000,
		Mobilier = 520000,
		Batiment = 800000,
		Voirie = 810000,
		EspaceVert = 820000,
		PretDeMateriel = 831000,
		ParcAuto = 840000,
		Carburants = 850000,
		SIG = 870000,

		ContratsExclureServicesHabilitesLecture = 420001,
		AlertesContratsLocationParametrage = 480001
	}
}
