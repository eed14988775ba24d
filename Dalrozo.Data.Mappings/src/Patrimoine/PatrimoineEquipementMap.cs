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
            // Addresses and classifications require an equipment; interventions are optional,
            // so they may have a null PatrimoineId and exist without an equipment.
            HasMany(pe => pe.Adresses).WithRequired().HasForeignKey(pad => pad.PatrimoineId);
            HasMany(pe => pe.Classifications).WithRequired().HasForeignKey(pacl => pacl.PatrimoineId);
            HasMany(pe => pe.Interventions).WithOptional().HasForeignKey(inter => inter.PatrimoineId);
        }
    }
}
