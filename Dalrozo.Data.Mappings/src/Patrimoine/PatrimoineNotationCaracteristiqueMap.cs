/*
 * Maps PatrimoineNotationCaracteristique to PATRIMOINENOTATION_CARACT: its own id, the owning
 * rating's code_pan, a characteristic code_ct and a value code.
 */
using Dalrozo.Data.Models.Patrimoine;

namespace Dalrozo.Data.Mappings.Patrimoine
{
    public class PatrimoineNotationCaracteristiqueMap : DalrozoEntityTypeConfiguration<PatrimoineNotationCaracteristique>
    {
        public PatrimoineNotationCaracteristiqueMap()
        {
            ToTable("PATRIMOINENOTATION_CARACT");

            Property(pnc => pnc.Id).HasColumnName("code_panc").IsRequired();
            Property(pnc => pnc.PatrimoineNotationId).HasColumnName("code_pan").IsRequired();
            Property(pnc => pnc.CaracteristiqueId).HasColumnName("code_ct").IsRequired();
            // Without IsRequired, this column's nullability follows the property's CLR type.
            Property(pnc => pnc.CaracteristiqueValeurId).HasColumnName("code_ct_valeur");
        }
    }
}
