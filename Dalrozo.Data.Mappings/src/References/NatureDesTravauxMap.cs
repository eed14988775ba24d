/*
 * Maps NatureDesTravaux onto Nature_des_travaux, storing ParcAuto in nature_parcauto and capping
 * the label at 50 characters; no property is marked required.
 */
using Dalrozo.Data.Models.References;

namespace Dalrozo.Data.Mappings.References
{
    public class NatureDesTravauxMap : DalrozoEntityTypeConfiguration<NatureDesTravaux>
    {
        public NatureDesTravauxMap()
        {
            ToTable("Nature_des_travaux");

            Property(i => i.Id).HasColumnName("code_nature_travaux");
            Property(i => i.Libelle).HasColumnName("libelle").HasMaxLength(50);
            Property(i => i.ParcAuto).HasColumnName("nature_parcauto");
        }
    }
}
