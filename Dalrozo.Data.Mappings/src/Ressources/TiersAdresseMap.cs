/*
 * Maps TiersAdresse: each row in table Tiers_Adresse has its own key code_tad and a sequence code,
 * and it links one Tiers to one Adresse.
 */
using Dalrozo.Data.Models.Configuration;
using Dalrozo.Data.Models.Ressources;

namespace Dalrozo.Data.Mappings.Ressources
{
    public class TiersAdresseMap : DalrozoEntityTypeConfiguration<TiersAdresse>
    {
        public TiersAdresseMap()
        {
            ToTable("Tiers_Adresse");
            CodeSequence = CodeSequence.TiersAdresse;

            Property(tad => tad.Id).HasColumnName("code_tad").IsRequired();
            Property(tad => tad.TiersId).HasColumnName("code_tiers").IsRequired();
            Property(tad => tad.AdresseId).HasColumnName("code_adresse").IsRequired();

            // Both links are required, and no back collections are declared, so either entity can
            // appear in many rows.
            HasRequired(tad => tad.Tiers).WithMany().HasForeignKey(tad => tad.TiersId);
            HasRequired(tad => tad.Adresse).WithMany().HasForeignKey(tad => tad.AdresseId);
        }
    }
}
