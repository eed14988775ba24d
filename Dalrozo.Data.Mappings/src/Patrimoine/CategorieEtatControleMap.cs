using Dalrozo.Data.Models.Patrimoine;

namespace Dalrozo.Data.Mappings.Patrimoine
{
	/// <summary>
	/// Mapping de la classe "CategorieEtatControle"
	/// </summary>
	public class CategorieEtatControleMap : DalrozoEntityTypeConfiguration<CategorieEtatControle>
	{
		/// <summary>
		/// Constructeur
		/// </summary>
		public CategorieEtatControleMap()
		{
			// Mapping de la table avec la classe métier
			this.ToTable("CategorieEtatControle");

			// Mapping des colonnes
			this.Property(cec => cec.Id)
				.HasColumnName("code_cec");

			// Labels are limited to 50 characters.
			this.Property(cec => cec.Libelle)
				.HasColumnName("libelle_categorie")
				.HasMaxLength(50)
				.IsRequired();

			// Property TypePatrimoine is stored in the masq_type_patrimoine column, the same
			// column name as the other type masks.
			this.Property(cec => cec.TypePatrimoine)
				.HasColumnName("masq_type_patrimoine")
				.IsRequired();

			// Navigations
			this.HasMany(cec => cec.Etats)
				.WithRequired(ec => ec.CategorieEtats)
				.HasForeignKey(ec => ec.CategorieEtatsId);
		}
	}
}
