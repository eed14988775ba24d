using Dalrozo.Data.Models.Patrimoine;

namespace Dalrozo.Data.Mappings.Patrimoine
{
	/// <summary>
	/// Mapping de la table LISTEPATRIMOINE_LIGNE
	/// </summary>
	public class ListePatrimoineLigneMap : DalrozoEntityTypeConfiguration<ListePatrimoineLigne>
	{
		/// <summary>
		/// Constructeur
		/// </summary>
		public ListePatrimoineLigneMap()
		{
			// Mapping de la table avec la classe métier
			this.ToTable("ListePatrimoine_Ligne");

			// Mapping des colonnes
			this.Property(lipl => lipl.Id)
				.HasColumnName("code_lipl");

			// A line always belongs to one list and one asset; both keys are required.
			this.Property(lipl => lipl.ListePatrimoineId)
				.HasColumnName("code_lip")
				.IsRequired();

			this.Property(lipl => lipl.PatrimoineId)
				.HasColumnName("code_pa")
				.IsRequired();

			// Navigations
			this.HasRequired(lipl => lipl.ListePatrimoine)
				.WithMany()
				.HasForeignKey(lipl => lipl.ListePatrimoineId);
		}
	}
}
