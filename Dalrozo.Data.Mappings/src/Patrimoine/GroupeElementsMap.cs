using Dalrozo.Data.Models.Patrimoine;

namespace Dalrozo.Data.Mappings.Patrimoine
{
	/// <summary>
	/// Mapping de la classe GroupeElements
	/// </summary>
	public class GroupeElementsMap : DalrozoEntityTypeConfiguration<GroupeElements>
	{
		/// <summary>
		/// Constructeur
		/// </summary>
		public GroupeElementsMap()
		{
			// Mapping des colonnes
			this.Property(e => e.ParentId)
				.HasColumnName("code_ed_pere");

			// Navigations
			this.HasOptional(e => e.Parent)
				.WithMany()
				.HasForeignKey(e => e.ParentId);
		}
	}
}
