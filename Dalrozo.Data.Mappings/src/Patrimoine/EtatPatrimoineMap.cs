/*
 * Maps the asset state lookup onto Etat_Patrimoine with its id, type mask and label columns, and
 * declares no relationships.
 */
using Dalrozo.Data.Mappings.Configuration;
using Dalrozo.Data.Models.Patrimoine;

namespace Dalrozo.Data.Mappings.Patrimoine
{
    public class EtatPatrimoineMap : DalrozoEntityTypeConfiguration<EtatPatrimoine>
    {
        public EtatPatrimoineMap()
        {
            ToTable("Etat_Patrimoine");

            Property(ep => ep.Id).HasColumnName("code_etat_patrimoine");
            Property(ep => ep.MasqTypePatrimoine).HasColumnName("masq_type_patrimoine");
            // EF validation on save rejects a null label or one longer than 50 characters.
            Property(ep => ep.Libelle).HasColumnName("libelle").IsRequired().HasMaxLength(50);
        }
    }
}
