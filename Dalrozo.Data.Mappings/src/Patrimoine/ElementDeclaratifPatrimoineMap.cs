/*
 * Configures the Entity Framework mapping for ElementDeclaratifPatrimoine, making each
 * characteristic require a parent through PatrimoineId.
 */
using Dalrozo.Data.Models.Patrimoine;

namespace Dalrozo.Data.Mappings.Patrimoine
{
	public class ElementDeclaratifPatrimoineMap : DalrozoEntityTypeConfiguration<ElementDeclaratifPatrimoine>
	{
		public ElementDeclaratifPatrimoineMap()
		{
			//relations
			HasMany(e => e.Caracteristiques).WithRequired().HasForeignKey(ec => ec.PatrimoineId);
		}
	}
}
