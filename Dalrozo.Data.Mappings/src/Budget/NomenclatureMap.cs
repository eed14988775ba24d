/*
 * Maps Nomenclature to the Nomenclature table, renaming only its key and number columns; nothing
 * here is marked required or length-limited.
 */
using Dalrozo.Data.Models.Budget;

namespace Dalrozo.Data.Mappings.Budget
{
	public class NomenclatureMap : DalrozoEntityTypeConfiguration<Nomenclature>
	{
		public NomenclatureMap()
		{
			ToTable("Nomenclature");

			Property(i => i.Id).HasColumnName("code_nomenclature");
			Property(i => i.Numero).HasColumnName("numero_nomenclature");
		}
	}
}
