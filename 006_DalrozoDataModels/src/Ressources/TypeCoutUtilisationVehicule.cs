namespace Dalrozo.Data.Models.Ressources
{
	/// <summary>
	/// The values run from Forfaitaire = 1 to CoutNature = 4.
	/// </summary>
	public enum TypeCoutUtilisationVehicule : short
	{
		Forfaitaire = 1,
		Kilometrique,
		Horaire,
		CoutNature
	}
}
