/*
 * Maps CauseRebut to Cause_Rebut with its key in code_cr and a libelle column that is neither
 * required nor length-limited here.
 */
using Dalrozo.Data.Models.HOM;

namespace Dalrozo.Data.Mappings.HOM
{
	public class CauseRebutMap : DalrozoEntityTypeConfiguration<CauseRebut>
	{
		public CauseRebutMap()
		{
			ToTable("Cause_Rebut");

			Property(cr => cr.Id).HasColumnName("code_cr");
			Property(cr => cr.Libelle).HasColumnName("libelle");
		}
	}
}
