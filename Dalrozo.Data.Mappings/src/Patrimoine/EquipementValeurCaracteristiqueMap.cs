using System.Data.Entity.ModelConfiguration;
using Dalrozo.Data.Mappings.Commun;
using Dalrozo.Data.Models.Configuration;
using Dalrozo.Data.Models.Patrimoine;

namespace Dalrozo.Data.Mappings.Patrimoine
{
    /// <summary>
    /// This map follows the same pattern as the declared-item value map, but has no declared-item
    /// reference column.
    /// </summary>
    public class EquipementValeurCaracteristiqueMap : ValeurCaracteristiqueMap<EquipementValeurCaracteristique>
    {
        public EquipementValeurCaracteristiqueMap()
        {
            ToTable("PatrimoineEquipement_Caract");
            CodeSequence = CodeSequence.PATRIMOINE_EQUIPEMENT_CARACT;

            Property(vc => vc.Id).HasColumnName("code_paeq_ct");
            Property(vc => vc.PatrimoineId).HasColumnName("code_pa");
            Property(vc => vc.PieceJointeId).HasColumnName("code_pj");
            HasOptional(vc => vc.PieceJointe).WithMany().HasForeignKey(vc => vc.PieceJointeId);

            // Both relations are required, so every reading and list entry references a value
            // through its foreign key.
            HasMany(vc => vc.EquipementReleveCaracteristiques).WithRequired().HasForeignKey(rc => rc.EquipementValeurCaracteristiqueId);
            HasMany(vc => vc.EquipementValeurCaracteristiqueListes).WithRequired().HasForeignKey(rc => rc.EquipementValeurCaracteristiqueId);

            // Ignorer la date de relevé car elle n'est pas dans le résultat de la requete. 
            Ignore(vc => vc.DateReleve);
        }
    }

}
