/*
 * Maps the ParametresCompta entity onto the Parametres_CPT table and points its Id and Separator
 * properties at the table's own column names.
 */
using Dalrozo.Data.Models.Comptabilite;

namespace Dalrozo.Data.Mappings.Comptabilite
{
    public class ParametresComptaMap : DalrozoEntityTypeConfiguration<ParametresCompta>
    {
        public ParametresComptaMap()
        {
            ToTable("Parametres_CPT");

            Property(p => p.Id).HasColumnName("code_parametre");
            Property(p => p.Separator).HasColumnName("separateurimput");
        }
    }
}
