using Dalrozo.Data.Models.Patrimoine;

namespace Dalrozo.Data.Mappings.Patrimoine
{
	/// <summary>
	/// Mapping de la classe PointAVerifier
	/// </summary>
	public class PointAVerifierMap : DalrozoEntityTypeConfiguration<PointAVerifier>
	{
		/// <summary>
		/// Constructeur
		/// </summary>
		public PointAVerifierMap()
		{
			// Mapping de la table avec la classe métier
			this.ToTable("ModeleControleVerif");

			// Mapping des colonnes
			this.Property(mcv => mcv.Id)
				.HasColumnName("code_mcov");

			// Column is not marked required, but the required navigation below makes the
			// relationship mandatory.
			this.Property(mcv => mcv.ModeleControleId)
				.HasColumnName("code_mco");

			// Navigations
			this.HasRequired(mcv => mcv.ModeleControle)
				.WithMany()
				.HasForeignKey(mcv => mcv.ModeleControleId);

			this.Property(mcv => mcv.Libelle)
				.HasColumnName("libelle")
				.HasMaxLength(255);

			this.Property(mcv => mcv.CategorieEtatsId)
				.HasColumnName("code_cec")
				.IsRequired();

			// Default state is a plain nullable column with no navigation mapped.
			this.Property(mcv => mcv.EtatControleDefautId)
				.HasColumnName("code_etat_controle_defaut");

			// Each check point carries its own state category, independent of the one on its
			// template.
			this.HasRequired(mcv => mcv.CategorieEtats)
				.WithMany()
				.HasForeignKey(mcv => mcv.CategorieEtatsId);
		}
	}
}
