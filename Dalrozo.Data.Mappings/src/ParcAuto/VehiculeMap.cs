/*
 * Vehicule gets no settings of its own here: the empty constructor leaves its mapping to the base
 * configuration class and conventions.
 */
using Dalrozo.Data.Models.Commun;
using Dalrozo.Data.Models.Interventions;
using Dalrozo.Data.Models.ParcAuto;
using Dalrozo.Data.Models.Patrimoine;
using Dalrozo.Data.Models.Ressources;
using Dalrozo.Data.Models.References;

namespace Dalrozo.Data.Mappings.ParcAuto
{
    public class VehiculeMap : DalrozoEntityTypeConfiguration<Vehicule>
    {
        public VehiculeMap()
        {
        }
    }
}
