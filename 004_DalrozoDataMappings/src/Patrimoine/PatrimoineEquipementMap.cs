using System.Data.Entity.ModelConfiguration;
using Dalrozo.Data.Models.Commun;
using Dalrozo.Data.Models.Patrimoine;
using Dalrozo.Data.Models.Ressources;

namespace Dalrozo.Data.Mappings.Patrimoine
{
    public class PatrimoineEquipementMap : DalrozoEntityTypeConfiguration<PatrimoineEquipement>
    {
        public PatrimoineEquipementMap()
        {
            // All three relations are optional, so addresses, classifications and interventions
            // may have a null PatrimoineId and exist without an equipment.
            HasMany(pe => pe.Adresses).WithOptional().HasForeignKey(pad => pad.PatrimoineId);
            HasMany(pe => pe.Classifications).WithOptional().HasForeignKey(pacl => pacl.PatrimoineId);
            HasMany(pe => pe.Interventions).WithOptional().HasForeignKey(inter => inter.PatrimoineId);
        }
    }
}
