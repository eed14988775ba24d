/*
 * Maps TiersAffectation to table Tiers_Affectation: each row ties a required Tiers to an optional
 * parent (TiersPere) over a period, with a required start date and an end date that is not
 * required, plus a required code_complet of up to 512 characters.
 */
using Dalrozo.Data.Models.Configuration;
using Dalrozo.Data.Models.Ressources;

namespace Dalrozo.Data.Mappings.Ressources
{
    public class TiersAffectationMap : DalrozoEntityTypeConfiguration<TiersAffectation>
    {
        public TiersAffectationMap()
        {
            ToTable("Tiers_Affectation");
            CodeSequence = CodeSequence.TiersAffectation;
            Property(taf => taf.Id).HasColumnName("code_taf");
            Property(taf => taf.TiersId).HasColumnName("code_tiers").IsRequired();
            Property(taf => taf.TiersPereId).HasColumnName("code_tiers_pere");
            Property(taf => taf.CodeComplet).HasColumnName("code_complet").HasMaxLength(512).IsRequired();
            Property(taf => taf.DateDeDebut).HasColumnName("date_debut").IsRequired();
            Property(taf => taf.DateDeFin).HasColumnName("date_fin");
            Property(taf => taf.Niveau).HasColumnName("Niveau");

            HasRequired(taf => taf.Tiers).WithMany().HasForeignKey(taf => taf.TiersId);
            // HasOptional lets code_tiers_pere be null, so a row may have no parent.
            HasOptional(taf => taf.TiersPere).WithMany().HasForeignKey(taf => taf.TiersPereId);
        }
    }
}
