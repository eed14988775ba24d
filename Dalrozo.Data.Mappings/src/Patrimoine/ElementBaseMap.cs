/*
 * Maps ElementBase onto the ElementDeclaratif table. It names the key, label, type mask, edit flag
 * and icon columns, and marks which of them are required.
 */
using Dalrozo.Data.Models.Commun;
using Dalrozo.Data.Models.Patrimoine;

namespace Dalrozo.Data.Mappings.Patrimoine
{
	/// <summary>
	/// Mapping de la classe ElementBase
	/// </summary>
	public class ElementBaseMap : DalrozoEntityTypeConfiguration<ElementBase>
	{
		/// <summary>
		/// Constructeur
		/// </summary>
		public ElementBaseMap()
		{
			this.ToTable("ElementDeclaratif");

			// Mapping des colonnes

			this.Property(e => e.Id)
				.HasColumnName("code_ed");

			this.Property(e => e.Libelle)
				.HasColumnName("libelle")
				.HasMaxLength(100);

			this.Property(e => e.TypePatrimoine)
				.HasColumnName("masq_type_patrimoine")
				.IsRequired();

			this.Property(e => e.Modifiable)
				.HasColumnName("modifiable")
				.IsRequired();

			// The icon key is required, so every element row must carry a code_icone value.
			this.Property(e => e.IconId)
				.HasColumnName("code_icone")
				.IsRequired();
		}
	}
}
