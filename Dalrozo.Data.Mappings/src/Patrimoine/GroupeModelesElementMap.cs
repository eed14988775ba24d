using System.Runtime.Serialization;
using Dalrozo.Data.Models.Patrimoine;

namespace Dalrozo.Data.Mappings.Patrimoine
{
	/// <summary>
	/// Mapping de la classe GroupeModelesElement
	/// </summary>
	[KnownType(typeof(ModeleElement))]
	public class GroupeModelesElementMap : DalrozoEntityTypeConfiguration<GroupeModelesElement>
	{
		/// <summary>
		/// Constructeur
		/// </summary>
		public GroupeModelesElementMap()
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
