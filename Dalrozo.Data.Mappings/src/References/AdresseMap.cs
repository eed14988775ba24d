/*
 * Maps Adresse onto the Adresse table. It assigns the Adresse code sequence through the base
 * configuration and gives each address part its own column and maximum length.
 */
using Dalrozo.Data.Models.Configuration;
using Dalrozo.Data.Models.References;

namespace Dalrozo.Data.Mappings.References
{
    public class AdresseMap : DalrozoEntityTypeConfiguration<Adresse>
    {
        public AdresseMap()
        {
            ToTable("Adresse");
            CodeSequence = CodeSequence.Adresse;

            Property(i => i.Id).HasColumnName("code_adresse");
            Property(i => i.AdresseResume).HasColumnName("adresse_resume").HasMaxLength(4000);
            // This column name matches the key column of Type_Adresse in TypeAdresseMap, but no
            // relationship is configured, so Entity Framework does not join the two.
            Property(i => i.CodeTypeAdresse).HasColumnName("code_type_adresse");
            Property(i => i.Numero).HasColumnName("numero").HasMaxLength(15);
            Property(i => i.Adresse1).HasColumnName("adresse1").HasMaxLength(255);
            Property(i => i.Adresse2).HasColumnName("adresse2").HasMaxLength(255);
            Property(i => i.CodePostal).HasColumnName("code_postal").HasMaxLength(10);
            Property(i => i.Ville).HasColumnName("ville").HasMaxLength(50);
            Property(i => i.Pays).HasColumnName("pays").HasMaxLength(20);
            Property(i => i.Email).HasColumnName("email").HasMaxLength(2500);
        }
    }
}
