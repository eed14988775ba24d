using Dalrozo.Data.Models.Commun;
using Dalrozo.Data.Models.Patrimoine;

namespace Dalrozo.Data.Mappings.Patrimoine
{
	/// <summary>
	/// Mapping de la classe ElementDeclaratif
	/// </summary>
	public class ElementDeclaratifMap : DalrozoEntityTypeConfiguration<ElementDeclaratif>
	{
		/// <summary>
		/// Constructeur
		/// </summary>
		public ElementDeclaratifMap()
		{
			// Mapping des colonnes
			this.Property(e => e.ModeleId)
				.HasColumnName("code_ed_modele");

			// Navigations
			this.HasOptional(e => e.Modele)
				.WithMany()
				.HasForeignKey(e => e.ModeleId);

			// Characteristics require an owning element and reuse the same ElementDeclaratifId key
			// as the template mapping.
			this.HasMany(e => e.Caracteristiques)
				.WithRequired()
				.HasForeignKey(cvd => cvd.ElementDeclaratifId);
		}
	}
}
