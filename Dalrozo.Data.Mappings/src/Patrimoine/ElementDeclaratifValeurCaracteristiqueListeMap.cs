/*
 * Maps list-type characteristic values of declarative elements onto PATRIMOINECARACTLISTE. It
 * extends the shared list mapping with a composite key and a required link back to the element
 * value row through CODE_PA_CT.
 */
using Dalrozo.Data.Mappings.Commun;
using Dalrozo.Data.Models.Patrimoine;
using System.Data.Entity.ModelConfiguration.Conventions;

namespace Dalrozo.Data.Mappings.Patrimoine
{
    public class ElementDeclaratifValeurCaracteristiqueListeMap : ValeurCaracteristiqueListeMap<ElementDeclaratifValeurCaracteristiqueListe>
    {
        public ElementDeclaratifValeurCaracteristiqueListeMap()
            : base()
        {
            ToTable("PATRIMOINECARACTLISTE");
            // One row per element value and list entry: a CaracteristiqueListeId may repeat across
            // element values but not within one.
            HasKey(eqrc => new
            {
                eqrc.ElementDeclaratifValeurCaracteristiqueId,
                eqrc.CaracteristiqueListeId,
            });
            Property(eqrc => eqrc.ElementDeclaratifValeurCaracteristiqueId).HasColumnName("CODE_PA_CT").IsRequired();

            HasRequired(edrc => edrc.ElementDeclaratifPatrimoineValeurCaracteristique).WithMany().HasForeignKey(edrc => edrc.ElementDeclaratifValeurCaracteristiqueId);
        }
    }
}
