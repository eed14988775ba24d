/*
 * Maps fuel codes to table spc_codes_carburant, where each row ties one Petrolier and one
 * TypeCarburant to a required TTC fuel price and a correspondence code.
 */
namespace Dalrozo.Data.Mappings.Caburants
{
    using System.Data.Entity.ModelConfiguration;
    using Models.Carburants;

    public class SPCCodeCarburantMap : DalrozoEntityTypeConfiguration<SPCCodeCarburant>
    {
        public SPCCodeCarburantMap()
        {
            ToTable("spc_codes_carburant");
            Property(cc => cc.Id).HasColumnName("code_cc");
            Property(cc => cc.PetrolierId).HasColumnName("code_tiers").IsRequired();
            // This is a required many-to-one link with no collection on the Petrolier side. Its
            // foreign key is PetrolierId, which maps to column code_tiers on the line above.
            HasRequired(cc => cc.Petrolier).WithMany().HasForeignKey(pc => pc.PetrolierId);
            Property(cc => cc.TypeCarburantId).HasColumnName("code_type_carburant").IsRequired();
            HasRequired(cc => cc.TypeCarburant).WithMany().HasForeignKey(pc => pc.TypeCarburantId);
            Property(cc => cc.CorrespondanceId).HasColumnName("code_correspondance");
            Property(cc => cc.PrixCarburantTTC).HasColumnName("prix_carburant_ttc").IsRequired();
        }
    }
}
