using Dalrozo.Data.Models.Ressources;

namespace Dalrozo.Data.Models.ParcAuto
{
	/// <summary>
	/// Kinds of link between a third party and vehicles; the values are third-party role ids.
	/// </summary>
	public enum TypeLien
	{
		/// <summary>
		/// Pool manager: the third party is linked to a pool of vehicles rather than to a vehicle.
		/// </summary>
		AffectationPoolVehicule = (int)RoleId.ResponsablePool
	}
}
