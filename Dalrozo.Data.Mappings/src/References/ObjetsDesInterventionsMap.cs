/*
 * Maps the ObjetIntervention entity onto the Objet_Intervention table, with its key in code_objet
 * and a label capped at 100 characters.
 */
using Dalrozo.Data.Models.Configuration;
using Dalrozo.Data.Models.Interventions;

namespace Dalrozo.Data.Mappings.References
{
    public class ObjetsDesInterventionsMap : DalrozoEntityTypeConfiguration<ObjetIntervention>
    {
        public ObjetsDesInterventionsMap()
        {
            ToTable("Objet_Intervention");

            Property(i => i.Id).HasColumnName("code_objet");
            Property(i => i.Libelle).HasColumnName("libelle").HasMaxLength(100);
        }
    }
}
