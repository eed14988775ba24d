/*
 * Maps relevé characteristic rows for declarative elements onto RELEVEELEMENTCARACT. It extends
 * the shared relevé mapping with a two-part key and a required link to the element's
 * characteristic value.
 */
using Dalrozo.Data.Mappings.Commun;
using Dalrozo.Data.Models.Patrimoine;
using System.Data.Entity.ModelConfiguration.Conventions;

namespace Dalrozo.Data.Mappings.Patrimoine
{
    public class ElementDeclaratifReleveCaracteristiqueMap : ReleveCaracteristiqueMap<ElementDeclaratifReleveCaracteristique>
    {
        public ElementDeclaratifReleveCaracteristiqueMap()
            : base()
        {
            ToTable("RELEVEELEMENTCARACT");
            // The key pairs the element value id with the relevé value id inherited from the base
            // type, in that order, so each pair can appear only once.
            HasKey(rc => new
            {
                rc.ElementValeurCaracteristiqueId,
                rc.ValeurCaracteristiqueReleveId
            });
            Property(eqrc => eqrc.ElementValeurCaracteristiqueId).HasColumnName("CODE_PA_CT").IsRequired();
            HasRequired(edrc => edrc.ElementDeclaratifPatrimoineValeurCaracteristique).WithMany().HasForeignKey(edrc => edrc.ElementValeurCaracteristiqueId);

        }
    }
}
