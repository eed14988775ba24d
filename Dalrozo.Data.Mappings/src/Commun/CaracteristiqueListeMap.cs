/*
 * Maps characteristic list values onto the CaracteristiqueListe table. code_ct holds the owning
 * characteristic's key, which is the column Caracteristique maps its Id to, and code_cv_pere holds
 * another value's code_cv. Both stay plain scalar columns, with no relationship configured.
 */
using System.Linq.Expressions;
using Dalrozo.Data.Models.Commun;
using System.Data.Entity.ModelConfiguration;

namespace Dalrozo.Data.Mappings.Commun
{
    public class CaracteristiqueListeMap : DalrozoEntityTypeConfiguration<CaracteristiqueListe>
    {
        public CaracteristiqueListeMap()
        {
            ToTable("CaracteristiqueListe");
            Property(cl => cl.Id).HasColumnName("code_cv");
            Property(cl => cl.Libelle).HasColumnName("libelle").HasMaxLength(50).IsRequired();
            Property(cl => cl.CaracteristiqueId).HasColumnName("code_ct").IsRequired();
            Property(cl => cl.ParentId).HasColumnName("code_cv_pere");
        }
    }
}
