/*
 * Maps NatureService to table Nature_Service and stores CodeSequence.NatureService in the
 * inherited CodeSequence property; only the label is required, and it is capped at 50 characters.
 */
using Dalrozo.Data.Models.Configuration;
using Dalrozo.Data.Models.Ressources;

namespace Dalrozo.Data.Mappings.Ressource
{
    public class NatureServiceMap : DalrozoEntityTypeConfiguration<NatureService>
    {
        public NatureServiceMap()
        {
            ToTable("Nature_Service");
            CodeSequence = CodeSequence.NatureService;

            Property(c => c.Id).HasColumnName("code_nature_service");

            Property(c => c.Libelle)
                .HasColumnName("libelle")
                .HasMaxLength(50)               
                .IsRequired();
            
            // Niveau and CodeIcone get only column names, so whether they can be null follows
            // their CLR types.
            Property(c => c.Niveau)
                .HasColumnName("niveau");

            Property(c => c.CodeIcone)
                .HasColumnName("code_icone");
        }
    }
}
