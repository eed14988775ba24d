using Dalrozo.Data.Models.Commun;
using Dalrozo.Data.Models.Patrimoine;

namespace Dalrozo.Data.Mappings.Patrimoine
{
	/// <summary>
	/// Mapping de la classe ModeleElement
	/// </summary>
	public class ModeleElementMap : DalrozoEntityTypeConfiguration<ModeleElement>
	{
		/// <summary>
		/// Constructeur
		/// </summary>
		public ModeleElementMap()
		{

			// Navigations
			this.HasMany(m => m.Caracteristiques)
				.WithRequired()
				.HasForeignKey(cvd => cvd.ElementDeclaratifId);
		}
	}
}
