/*
 * Action codes stored as short; a member without a number takes the previous value plus one, so
 * Déclôturer = 12, and Désolder through Autoriser take 15 to 19.
 */
namespace Dalrozo.Data.Models.Configuration
{
	public enum TypeAction : short
	{

		Standard = 1,
		Clôturer = 11,
		Déclôturer,
		Solder = 14,
		Désolder,
		AffecterDésaffecter,
		Affecter,
		Désaffecter,
		Autoriser,

		SaisieMainOeuvre = 21,
		SaisieDiversFournitures,
		SaisieHeuresVéhicules,

		ModifierSignataires = 25,
		Facturer,
		Défacturer,

		AutoriserSurInterventions = 28,
		AutoriserSurBT,
		AutoriserSurOR,
		AutoriserSurTâche,
		AutoriserSurService,
		/// <summary>
		/// AutoriserSurPrêt = 39 makes AutoriserSurDFO 40; the next member restarts at 33, so
		/// AutoriserRéimpressionOriginaux to AutoriserModificationEtatComptable take 33 to 38
		/// without clashing.
		/// </summary>
		AutoriserSurPrêt = 39,
		AutoriserSurDFO,
		AutoriserRéimpressionOriginaux = 33,
		AutoriserModificationCdeTransféréeEnCompta,
		VisualiserQtéAvantInventaire,
		AutoriserRenumérotation,
		AutoriserDéplacementsDansOrganigramme,
		AutoriserModificationEtatComptable,
		AutoriserModificationNuméroOS = 41,
		AutoriserModificationBonsTransférésEnCompta,
		AutoriserSurMagasin = 75,
		ModifierEtatTravaux = 63,

		/// <summary>
		/// ChangerNuméroBon to Dereformer take 50 to 60; adding a member inside this run shifts
		/// every later value.
		/// </summary>
		ChangerNuméroBon = 50,
		MettreAEtude,
		MettreEnAttente,
		Accepter,
		Refuser,
		Annuler,
		Ajourner,
		Archiver,
		Desarchiver,
		Reformer,
		Dereformer,

		/// <summary>
		/// Unique and Création follow AutoriserSurMagasin as 76 and 77.
		/// </summary>
		Unique = 76,
		Création = 77
	}
}
