using Dalrozo.Data.Models.Patrimoine;

namespace Dalrozo.Data.Mappings.Patrimoine
{
	/// <summary>
	/// Mapping de la table SITES
	/// </summary>
	public class SiteMap : DalrozoEntityTypeConfiguration<Site>
	{
		/// <summary>
		/// Constructeur
		/// </summary>
		public SiteMap()
		{
		}
	}
}
