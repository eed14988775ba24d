/*
 * Binds the Classification entity to the classification table and its key sequence. It gives each
 * property a column name, a length limit and a required flag where the table needs them, and
 * declares two optional links from a classification to other classifications.
 */
using Dalrozo.Data.Models.Configuration;
using Dalrozo.Data.Models.Patrimoine;

namespace Dalrozo.Data.Mappings.Patrimoine
{
	/// <summary>
	/// Mapping de la table CLASSIFICATION
	/// </summary>
	public class ClassificationMap : DalrozoEntityTypeConfiguration<Classification>
	{
		/// <summary>
		/// Constructeur
		/// </summary>
		public ClassificationMap()
		{
			// Mapping de la table avec la classe métier
			this.ToTable("classification");

			// Séquence de la table
			this.CodeSequence = CodeSequence.Patrimoine_Classifications;

			// Mapping des colonnes
			this.Property(c => c.Id)
				.HasColumnName("code_classification")
				.IsRequired();

			this.Property(c => c.Libelle)
				.HasColumnName("libelle")
				.HasMaxLength(100)
				.IsRequired();

			// This nullable parent key and the parent navigation below make classifications a
			// tree. WithMany() is called with no collection, so a parent has no list of its
			// children.
			this.Property(c => c.ClassificationPereId)
				.HasColumnName("code_classification_pere");

			this.Property(c => c.PremiereClassificationId)
				.HasColumnName("code_premiere_classification");

			this.Property(c => c.MasqTypePatrimoine)
				.HasColumnName("masq_type_patrimoine")
				.IsRequired();

			this.Property(c => c.TypeClassification)
				.HasColumnName("code_type_classification")
				.IsRequired();

			this.Property(c => c.IconeId)
				.HasColumnName("code_icone");


			this.Property(c => c.CompleteId)
				.HasColumnName("code_complet")
				.HasMaxLength(512);

			this.Property(c => c.CompleteText)
				.HasColumnName("libelle_complet")
				.HasMaxLength(4000);

			this.Property(c => c.Numero)
				.HasColumnName("numero")
				.HasMaxLength(10);

			this.Property(c => c.Niveau)
				.HasColumnName("niveau")
				.IsRequired();

			// Navigations
			this.HasOptional(c => c.ClassificationPere)
				.WithMany()
				.HasForeignKey(c => c.ClassificationPereId);

			// Like the parent link, the first classification is optional and has no inverse
			// collection. A null code_premiere_classification leaves the PremiereClassification
			// navigation empty.
			this.HasOptional(c => c.PremiereClassification)
				.WithMany()
				.HasForeignKey(c => c.PremiereClassificationId);
		}
	}
}
