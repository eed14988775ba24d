/*
 * Configures the TourneeTiers columns and a required link to its Tournee. ToTable is not called,
 * so the table name comes from the base configuration or Entity Framework conventions.
 */
using Dalrozo.Data.Models.References;

namespace Dalrozo.Data.Mappings.References
{
    public class TourneeTiersMap : DalrozoEntityTypeConfiguration<TourneeTiers>
    {
        public TourneeTiersMap()
        {
            Property(tt => tt.Id).HasColumnName("code_tournee_tiers");
            Property(tt => tt.TourneeId).HasColumnName("code_tournee");
            // The link is required and Tournee has no collection of these rows; TourneeId is the
            // foreign key.
            HasRequired(tt => tt.Tournee).WithMany().HasForeignKey(tt => tt.TourneeId);
            Property(tt => tt.TiersId).HasColumnName("code_tiers");
            Property(tt => tt.Ordre).HasColumnName("ordre");
        }
    }
}
