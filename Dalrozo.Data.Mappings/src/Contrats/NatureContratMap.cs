/*
 * Maps the NatureContrat lookup to MC3_NatureDeContrat with a required label of at most 50
 * characters; ContratMap references its code_naturecontrat key.
 */
using Dalrozo.Data.Models.Contrats;

namespace Dalrozo.Data.Mappings.Contrats
{
	public class NatureContratMap : DalrozoEntityTypeConfiguration<NatureContrat>
	{
		public NatureContratMap()
		{
			ToTable("MC3_NatureDeContrat");

			Property(n => n.Id).HasColumnName("code_naturecontrat");
			Property(n => n.Libelle).HasColumnName("libelle_naturecontrat").HasMaxLength(50).IsRequired();
		}
	}
}
