/*
 * Maps FFReleve to ff_releve and sets the inherited CodeSequence and CodeNumerotation to their
 * FFReleve values. Each reading needs a number, a date and a PDCPatrimoine reached through
 * code_pa_pdc. The import fields, timestamp, unique number, file format and three criteria columns
 * are not required. FFVentilConsoMap links back to this table through code_releve.
 */
using Dalrozo.Data.Models.Configuration;
using Dalrozo.Data.Models.Fluides;

namespace Dalrozo.Data.Mappings.Fluides
{
	public class FFReleveMap : DalrozoEntityTypeConfiguration<FFReleve>
	{
		public FFReleveMap()
		{
			ToTable("ff_releve");
			CodeSequence = CodeSequence.FFReleve;
			CodeNumerotation = CodeNumerotation.FFReleve;

			Property(rf => rf.Id).HasColumnName("code_releve");
			Property(rf => rf.Numero).HasColumnName("numero_releve").IsRequired();
			Property(rf => rf.PDCPatrimoineId).HasColumnName("code_pa_pdc").IsRequired();
			// Because the link is required, PDCPatrimoineId cannot be null and must match an
			// existing PDCPatrimoine row when saved.
			HasRequired(rf => rf.PDCPatrimoine).WithMany().HasForeignKey(rf => rf.PDCPatrimoineId);
			Property(rf => rf.DateReleve).HasColumnName("date_releve").IsRequired();
			Property(rf => rf.Contact).HasColumnName("contact").HasMaxLength(50);
			Property(rf => rf.Observations).HasColumnName("observations").HasMaxLength(4000);
			Property(rf => rf.DateImport).HasColumnName("date_import");
			Property(rf => rf.InsizeTs).HasColumnName("insize_ts");
			Property(rf => rf.NumeroUnique).HasColumnName("numero_unique").HasMaxLength(50);
			Property(rf => rf.CodeFormatFichier).HasColumnName("code_format_fichier");
			Property(rf => rf.Critere1).HasColumnName("critere_1").HasMaxLength(50);
			Property(rf => rf.Critere2).HasColumnName("critere_2").HasMaxLength(50);
			Property(rf => rf.Critere3).HasColumnName("critere_3").HasMaxLength(50);
		}
	}
}
