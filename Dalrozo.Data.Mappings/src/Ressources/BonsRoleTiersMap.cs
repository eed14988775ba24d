/*
 * Maps BonsRoleTiers to table BONS_ROLETIERS with key CODE_BRT and sequence code
 * CodeSequence.BonsRoleTiers; the role code is marked required and the tiers link is optional.
 */
using Dalrozo.Data.Models.Configuration;
using Dalrozo.Data.Models.Ressources;

namespace Dalrozo.Data.Mappings.Ressources
{
    public class BonsRoleTiersMap : DalrozoEntityTypeConfiguration<BonsRoleTiers>
    {
        public BonsRoleTiersMap()
        {
            ToTable("BONS_ROLETIERS");
            CodeSequence = CodeSequence.BonsRoleTiers;

            Property(brt => brt.Id).HasColumnName("CODE_BRT");
            Property(brt => brt.RoleId).HasColumnName("CODE_ROLE").IsRequired();
            Property(brt => brt.TiersId).HasColumnName("CODE_TIERS");
            // HasOptional lets CODE_TIERS be null, so a row may exist without a Tiers.
            HasOptional(brt => brt.Tiers).WithMany().HasForeignKey(brt => brt.TiersId);
            Property(brt => brt.DateDeDebut).HasColumnName("DATE_DEBUT");
            Property(brt => brt.DateDeFin).HasColumnName("DATE_FIN");
            Property(brt => brt.Commentaire).HasColumnName("COMMENTAIRES").HasMaxLength(225);
            // These three codes are mapped as plain columns, with no navigation or foreign key
            // declared for them.
            Property(brt => brt.PatrimoineId).HasColumnName("CODE_PA");
            Property(brt => brt.ControleId).HasColumnName("CODE_PCO");
            Property(brt => brt.ListePatrimoineId).HasColumnName("CODE_LIP");

        }
    }
}
