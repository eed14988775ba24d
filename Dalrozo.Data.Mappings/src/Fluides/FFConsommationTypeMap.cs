/*
 * Maps FFConsommationType to ff_consommation_type. Each row is tied through code_tn to a required
 * FFTarificationNature, whose own map uses the same column name for its key. The label,
 * consumption unit, reading flag, validity, order and conversion coefficient are required, while
 * UniteIndex and LibelleFichier may be left empty.
 */
using Dalrozo.Data.Models.Fluides;


namespace Dalrozo.Data.Mappings.Fluides
{
	public class FFConsommationTypeMap : DalrozoEntityTypeConfiguration<FFConsommationType>
	{
		public FFConsommationTypeMap()
		{
			ToTable("ff_consommation_type");

			Property(ct => ct.Id).HasColumnName("code_ct");
			Property(ct => ct.FFTarificationNatureId).HasColumnName("code_tn").IsRequired();
			// WithMany() leaves FFTarificationNature without a collection of its consumption
			// types.
			HasRequired(ct => ct.FFTarificationNature).WithMany().HasForeignKey(ct => ct.FFTarificationNatureId);
			Property(ct => ct.Libelle).HasColumnName("libelle").IsRequired().HasMaxLength(50);
			Property(ct => ct.UniteDeConsommation).HasColumnName("unite_consommation").IsRequired().HasMaxLength(10);
			Property(ct => ct.UniteIndex).HasColumnName("unite_index").HasMaxLength(50);
			Property(ct => ct.FReleveAutorise).HasColumnName("freleve_autorise").IsRequired();
			Property(ct => ct.Valide).HasColumnName("valide").IsRequired();
			Property(ct => ct.Ordre).HasColumnName("ordre").IsRequired();
			Property(ct => ct.LibelleFichier).HasColumnName("libelle_fichier").HasMaxLength(100);
			Property(ct => ct.CoeffConversion).HasColumnName("coeff_conversion").IsRequired();
		}
	}
}
