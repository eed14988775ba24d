/*
 * Maps relevé characteristic rows for equipment onto RELEVEEQUIPEMENTCARACT. It extends the shared
 * relevé mapping with a key of equipment value id and relevé value id and a required link to the
 * equipment value.
 */
using Dalrozo.Data.Mappings.Commun;
using Dalrozo.Data.Models.Patrimoine;
using System.Data.Entity.ModelConfiguration.Conventions;

namespace Dalrozo.Data.Mappings.Patrimoine
{
    public class EquipementReleveCaracteristiqueMap : ReleveCaracteristiqueMap<EquipementReleveCaracteristique>
    {
        public EquipementReleveCaracteristiqueMap()
            : base()
        {
            ToTable("RELEVEEQUIPEMENTCARACT");
            HasKey(rc => new
            {
                rc.EquipementValeurCaracteristiqueId,
                rc.ValeurCaracteristiqueReleveId
            });
            Property(eqrc => eqrc.EquipementValeurCaracteristiqueId).HasColumnName("CODE_PAEQ_CT").IsRequired();
            // The link is required, so every relevé row must name an equipment characteristic
            // value, and that value exposes no collection of these rows.
            HasRequired(eqrc => eqrc.EquipementValeurCaracteristique).WithMany().HasForeignKey(eqrc => eqrc.EquipementValeurCaracteristiqueId);
        }
    }
}
