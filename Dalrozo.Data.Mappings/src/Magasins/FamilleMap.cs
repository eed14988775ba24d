/*
 * Maps Famille, the required family of ArticleModele, onto the Famille table with its key and
 * label.
 */
using Dalrozo.Data.Models.Magasins;

namespace Dalrozo.Data.Mappings.Magasins
{
    public class FamilleMap : DalrozoEntityTypeConfiguration<Famille>
    {
        public FamilleMap()
        {
            ToTable("Famille");

            //Primary Key
            Property(d => d.Id).HasColumnName("code_famille");

            // Properties
            Property(d => d.Libelle).HasColumnName("libelle").HasMaxLength(50).IsRequired();
        }
    }
}
