using Dalrozo.Data.Models.Configuration;
using Dalrozo.Data.Models.Patrimoine;

namespace Dalrozo.Data.Mappings.Patrimoine
{
	/// <summary>
	/// Maps the join between an asset and an address; each row links exactly one asset to one
	/// address.
	/// </summary>
	public class PatrimoineAdresseMap : DalrozoEntityTypeConfiguration<PatrimoineAdresse>
	{
		public PatrimoineAdresseMap()
		{
			// Mapping de la table avec la classe métier
			this.ToTable("Patrimoine_Adresse");

			// Déclaration de la colonne technique qui régit la séquence de génération des index de la classe pour la table 
			this.CodeSequence = CodeSequence.Patrimoine_Adresses;

			// Mapping des colonnes
			this.Property(pad => pad.Id)
				.HasColumnName("code_pad")
				.IsRequired();

			this.Property(pad => pad.PatrimoineId)
				.HasColumnName("code_pa")
				.IsRequired();

			this.Property(pad => pad.AdresseId)
				.HasColumnName("code_adresse")
				.IsRequired();

			// Navigations
			this.HasRequired(p => p.Patrimoine)
				.WithMany()
				.HasForeignKey(p => p.PatrimoineId);

			// Both navigations use WithMany() with no inverse collection, so neither asset nor
			// address exposes its address rows.
			this.HasRequired(p => p.Adresse)
				.WithMany()
				.HasForeignKey(p => p.AdresseId);
		}
	}
}
