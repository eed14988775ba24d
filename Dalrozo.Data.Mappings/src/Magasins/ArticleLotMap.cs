/*
 * Maps ArticleLot onto the ArticleLot table with a lot number and expiry date, and ties each lot
 * to one ArticleMagasin row through code_am.
 */
using System.Data.Entity.ModelConfiguration;

using Dalrozo.Data.Models.Magasins;
using Dalrozo.Data.Mappings.Configuration;


namespace Dalrozo.Data.Mappings.Magasins
{
    public class ArticleLotMap : DalrozoEntityTypeConfiguration<ArticleLot>
    {
        public ArticleLotMap()
        {
            ToTable("ArticleLot");

            Property(a => a.Id).HasColumnName("code_lot");

            Property(a => a.ArticleMagasinId).HasColumnName("code_am");

            Property(a => a.Numero).HasColumnName("numero_lot");

            Property(a => a.DatePeremption).HasColumnName("date_peremption");

            // The relationship is required, so every lot needs an ArticleMagasin, and the bare
            // WithMany() gives ArticleMagasin no collection of its lots.
            HasRequired(a => a.ArticleMagasin).WithMany().HasForeignKey(a => a.ArticleMagasinId);
        }
    }
}
