/*
 * Maps Priorite onto the Priorite table and gives each property its column name, capping the label
 * at 50 and the description at 100 characters. No column is marked required and no relationship is
 * configured.
 */
using System.Data.Entity.ModelConfiguration;
using Dalrozo.Data.Models.Commun;

namespace Dalrozo.Data.Mappings.Commun
{
    public class PrioriteMap : DalrozoEntityTypeConfiguration<Priorite>
    {
        public PrioriteMap()
        {
            ToTable("Priorite");
            Property(x => x.Id).HasColumnName("code_priorite");
            Property(x => x.Libelle).HasColumnName("libelle").HasMaxLength(50);
            Property(x => x.Description).HasColumnName("description").HasMaxLength(100);
            Property(x => x.TypePriorite).HasColumnName("code_type_priorite");
            Property(x => x.NombreJours).HasColumnName("nb_jours");
            Property(x => x.Couleur).HasColumnName("couleur_item");
        }
    }
}
