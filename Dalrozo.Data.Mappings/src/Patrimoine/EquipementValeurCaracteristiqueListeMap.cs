/*
 * Maps list-type characteristic values of equipment onto PATRIMOINEEQTCARACTLISTE. It adds a
 * composite key and a required link to the equipment value row through CODE_PAEQ_CT.
 */
using Dalrozo.Data.Mappings.Commun;
using Dalrozo.Data.Models.Patrimoine;
using System.Data.Entity.ModelConfiguration.Conventions;

namespace Dalrozo.Data.Mappings.Patrimoine
{
    public class EquipementValeurCaracteristiqueListeMap : ValeurCaracteristiqueListeMap<EquipementValeurCaracteristiqueListe>
    {
        public EquipementValeurCaracteristiqueListeMap()
            : base()
        {
            ToTable("PATRIMOINEEQTCARACTLISTE");
            // With this key, each equipment value can hold a given list entry only once, while
            // other equipment values may reuse it.
            HasKey(eqrc => new
            {
                eqrc.EquipementValeurCaracteristiqueId,
                eqrc.CaracteristiqueListeId,
            });
            Property(eqrc => eqrc.EquipementValeurCaracteristiqueId).HasColumnName("CODE_PAEQ_CT").IsRequired();
            HasRequired(eqrc => eqrc.EquipementValeurCaracteristique).WithMany().HasForeignKey(eqrc => eqrc.EquipementValeurCaracteristiqueId);
        }
    }
}
