namespace Dalrozo.Data.Models.Configuration
{
	/// <summary>
	/// The values start at 1, so a zero value matches no defined type.
	/// </summary>
	public enum TypeParametreUtilisateur : short
	{
		DatagridFormat = 1,
		CritereRecherche = 2,
		CouleurFormulaire = 3,
		EditionsAutomatiques = 4,
		DataTableCodeBarre = 5,

		/// <summary>
		/// Another name for DataTableCodeBarre: the barcode scans kept per user.
		/// </summary>
		CodesBarresPrises = DataTableCodeBarre
	}
}
