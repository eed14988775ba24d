/*
 * Maps SousFamille onto Sous_Famille as a key plus a label.
 */
using System.Data.Entity.ModelConfiguration;

using Dalrozo.Data.Models.Magasins;
using Dalrozo.Data.Mappings.Configuration;


namespace Dalrozo.Data.Mappings.Magasins
{
    public class SousFamilleMap : DalrozoEntityTypeConfiguration<SousFamille>
    {
        public SousFamilleMap()
        {
            ToTable("Sous_Famille");

            Property(d => d.Id).HasColumnName("code_sous_famille");
            // Libelle maps to a NOT NULL column limited to 50 characters.
            Property(d => d.Libelle).HasColumnName("libelle").HasMaxLength(50).IsRequired();
        }
    }
}
