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
		/// int). Aucun, Sans and Undefined are 0 (no bit); BATIMENT, ESPACE_VERT, SITE and
		/// Elements_declaratifs are other names for existing values.
		/// </summary>
		Mobilier = 1024,
		Lot = 2048,
		Equipement = 4096,
		Immobilisation = 8192,
		HOM = 16384,
		RUBRIQUE = 32768,
		Utilitaire = 65536,
		ENSEMBLE = 131072,
		EQUIPEMENT = 262144,
		PatrimoineMobile = 524288,
		Pret = 1048576,
		Element = 2097152,
		Cotisant = 4194304,
		BatimentCommunal = 8388608,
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
