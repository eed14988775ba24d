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
		Site = 512,

		/// <summary>
		/// Mobilier to Consommable take the bits 1024 to 1073741824 (bit 30, the last positive bit of an
		/// int), but for the other names of existing values: Equipement and Utilitaire are the three
		/// equipment types, HOM the three HOM types, RUBRIQUE and BatimentCommunal the building,
		/// Immobilisation the road, Element and Cotisant the declarative element. Aucun, Sans and
		/// Undefined are 0 (no bit); BATIMENT, ESPACE_VERT, SITE and Elements_declaratifs are other
		/// names for existing values too.
		/// </summary>
		Mobilier = 1024,
		Lot = 2048,
		Equipement = Batiment | EspaceVert | Voirie,
		Immobilisation = Voirie,
		HOM = Habillement | Outillage | Materiel,
		RUBRIQUE = Batiment,
		Utilitaire = Batiment | EspaceVert | Voirie,
		ENSEMBLE = 131072,
		EQUIPEMENT = Equipement,
		PatrimoineMobile = 524288,
		Pret = 1048576,
		Element = ElementDeclaratif,
		Cotisant = ElementDeclaratif,
		BatimentCommunal = Batiment,
		Modele = 16777216,
		POTEAU = 33554432,
		COFFRET = 67108864,
		LUMINAIRE = 134217728,
		Article = 268435456,
		Stock = 536870912,
		Consommable = 1073741824,
		Aucun = 0,
		Sans = Aucun,
		Undefined = Aucun,
		BATIMENT = Batiment,
		ESPACE_VERT = EspaceVert,
		SITE = Site,
		Elements_declaratifs = ElementDeclaratif
	}
}
