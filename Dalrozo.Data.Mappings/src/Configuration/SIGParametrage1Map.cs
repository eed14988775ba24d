/*
 * Maps SIGParametrage1 rows to the SIG_PARAMETRAGE1 table; apart from the required CODE_PARAM
 * identifier every column is nullable, so a row may leave TypePatrimoine, ElementDeclaratifId,
 * NaturePatrimoineId, TypeDeVoieId, Niveau or any of the five values empty.
 */
using Dalrozo.Data.Models.Configuration;
using Dalrozo.Data.Models.Patrimoine;

namespace Dalrozo.Data.Mappings.Configuration
{
    /// <summary>
    /// Builds on DalrozoTimeStampedEntityTypeConfiguration, the same base as the interface
    /// parameter map.
    /// </summary>
    public class SIGParametrage1Map
        : DalrozoTimeStampedEntityTypeConfiguration<SIGParametrage1>
    {
        /// <summary>
        /// Initialise une nouvelle instance de la classe <see cref="SIGParametrage1Map"/>
        /// </summary>
        public SIGParametrage1Map()
        {
            ToTable("SIG_PARAMETRAGE1");

            Property(c => c.Id).HasColumnName("CODE_PARAM").IsRequired();
            Property(c => c.TypePatrimoine).HasColumnName("CODE_TYPE_PATRIMOINE").IsOptional();
            Property(c => c.ElementDeclaratifId).HasColumnName("CODE_ED").IsOptional();
            Property(c => c.NaturePatrimoineId).HasColumnName("CODE_NATURE_PATRIMOINE").IsOptional();
            // Value1 to Value5 are free text columns, each capped at 100 characters.
            Property(c => c.Value1).HasColumnName("VALUE1").IsOptional().HasMaxLength(100);
            Property(c => c.Value2).HasColumnName("VALUE2").IsOptional().HasMaxLength(100);
            Property(c => c.Value3).HasColumnName("VALUE3").IsOptional().HasMaxLength(100);
            Property(c => c.Value4).HasColumnName("VALUE4").IsOptional().HasMaxLength(100);
            Property(c => c.Value5).HasColumnName("VALUE5").IsOptional().HasMaxLength(100);
            Property(c => c.TypeDeVoieId).HasColumnName("CODE_TYPE_DE_VOIE").IsOptional();
            Property(c => c.Niveau).HasColumnName("NIVEAU").IsOptional();
        }
    }
}
