/*
 * Maps ModelControlColumnMsg to its table. Each row belongs to a required ModeleControle through
 * code_mco and records a column id, an optional label of up to 255 characters and an order.
 */
using Dalrozo.Data.Models.Configuration;
using Dalrozo.Data.Models.Patrimoine;
using System.Data.Entity.ModelConfiguration;

namespace Dalrozo.Data.Mappings.Patrimoine
{
    public class ModelControlColumnMsgMap : DalrozoEntityTypeConfiguration<ModelControlColumnMsg>
    {
        public ModelControlColumnMsgMap()
        {
            ToTable("ModelControlColumnMsg");

            Property(mco => mco.Id).HasColumnName("code_mco_cm").IsRequired();
            Property(mco => mco.ModeleControleId).HasColumnName("code_mco").IsRequired();
            Property(mco => mco.ColumnId).HasColumnName("id_column").IsRequired();
            // Strings are optional by Entity Framework convention, so without IsRequired
            // label_column may be null.
            Property(mco => mco.ColumnLabel).HasColumnName("label_column").HasMaxLength(255);
            Property(mco => mco.Ordre).HasColumnName("ordre").IsRequired();

            // WithMany() adds no collection on ModeleControle.
            HasRequired(mco => mco.ModeleControle).WithMany().HasForeignKey(mco => mco.ModeleControleId);
        }
    }
}
