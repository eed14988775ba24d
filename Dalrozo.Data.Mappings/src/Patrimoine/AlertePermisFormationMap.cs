/*
 * Maps AlertePermisFormation alerts onto the Utilisateur_AlertePermisFormat table, building on the
 * shared AlerteMap configuration and adding a required link to a TiersCategorieCaracteristique.
 */
using System.Data.Entity.ModelConfiguration;
using Dalrozo.Data.Mappings.Configuration;
using Dalrozo.Data.Models.Commun;
using Dalrozo.Data.Models.Configuration;
using Dalrozo.Data.Models.Patrimoine;
using Dalrozo.Data.Models.Ressources;

namespace Dalrozo.Data.Mappings.Patrimoine
{
    public class AlertePermisFormationMap : AlerteMap<AlertePermisFormation>
    {
        public AlertePermisFormationMap()
        {
            ToTable("Utilisateur_AlertePermisFormat");

            Property(a => a.Id).HasColumnName("code_uap");
            Property(a => a.TiersCategorieCaracteristiqueId).HasColumnName("code_cattiers");
            // HasRequired makes code_cattiers a non-nullable foreign key, and WithMany() leaves
            // the target type with no collection of these alerts.
            HasRequired(a => a.TiersCategorieCaracteristique).WithMany().HasForeignKey(a => a.TiersCategorieCaracteristiqueId);
        }
    }
}
