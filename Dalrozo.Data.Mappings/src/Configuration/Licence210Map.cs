/*
 * Maps Licence210 onto the Licences_210 table, renaming its Id, version and key columns and
 * capping the version string at 20 characters.
 */
using Dalrozo.Data.Models.Configuration;

namespace Dalrozo.Data.Mappings.Configuration
{
	public class Licence210Map : DalrozoEntityTypeConfiguration<Licence210>
	{
		public Licence210Map()
		{
			ToTable("Licences_210");
			Property(l => l.Id).HasColumnName("code_licence");
			Property(l => l.VersionNumber).HasColumnName("numero_de_version").HasMaxLength(20);
			Property(l => l.Key).HasColumnName("clefLic");
		}
	}
}
