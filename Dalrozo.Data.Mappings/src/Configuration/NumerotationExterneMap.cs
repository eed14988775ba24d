/*
 * Maps external numbering schemes to NUMEROTATION_EXTERNE: each row stores a format string, a
 * label, the last counter issued together with its year and month, an initial counter value and an
 * UPSIZE_TS timestamp, all of them non-nullable.
 */
using Dalrozo.Data.Models.Configuration;

namespace Dalrozo.Data.Mappings.Configuration
{
    /// <summary>
    /// Mapping pour la Numérotation externe.
    /// </summary>
    public class NumerotationExterneMap
        : DalrozoEntityTypeConfiguration<NumerotationExterne>
    {
        /// <summary>
        /// Initialise une nouvelle instance de la classe <see cref="NumerotationExterneMap"/>.
        /// </summary>
        public NumerotationExterneMap()
        {
            ToTable("NUMEROTATION_EXTERNE");
            Property(n => n.Id).HasColumnName("CODE_NUMEROTATION").IsRequired();
            Property(n => n.TypeNumerotationExterne).HasColumnName("CODE_TYPE_NUMEROTATION").IsRequired();
            Property(n => n.FormatNumerotation).HasColumnName("FORMAT_NUMEROTATION").IsRequired().HasMaxLength(50);
            Property(n => n.Libelle).HasColumnName("LIBELLE").IsRequired().HasMaxLength(50);
            // Property names differ from the columns here: DernierNumero, Annee and Mois are
            // stored in DERNIER_COMPTEUR, DERNIERE_ANNEE and DERNIER_MOIS.
            Property(n => n.DernierNumero).HasColumnName("DERNIER_COMPTEUR").IsRequired();
            Property(n => n.Annee).HasColumnName("DERNIERE_ANNEE").IsRequired();
            Property(n => n.Mois).HasColumnName("DERNIER_MOIS").IsRequired();
            Property(n => n.CompteurInitial).HasColumnName("COMPTEUR_INITIAL").IsRequired();
            Property(n => n.TimeStamp).HasColumnName("UPSIZE_TS").IsRequired();
            // The prefix, suffix, date and counter positions, the format type and the length are
            // ignored, so Entity Framework neither reads nor writes them and they need no column.
            Ignore(n => n.PosPrefixe);
            Ignore(n => n.Prefixe);
            Ignore(n => n.PosSuffixe);
            Ignore(n => n.Suffixe);
            Ignore(n => n.PosDate);
            Ignore(n => n.TypeFormatNumerotation);
            Ignore(n => n.PosCompteur);
            Ignore(n => n.Longueur);
        }
    }
}
