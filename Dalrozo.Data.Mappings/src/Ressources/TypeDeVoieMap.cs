/*
 * Maps TypeDeVoie onto TYPE_DE_VOIE as a key and a label of at most 50 characters, and assigns its
 * code sequence.
 */
using System.ComponentModel.DataAnnotations;
using Dalrozo.Data.Models.Configuration;
using Dalrozo.Data.Models.Ressources;
namespace Dalrozo.Data.Mappings.Ressources
{
    public class TypeDeVoieMap : DalrozoEntityTypeConfiguration<TypeDeVoie>
    {
        public TypeDeVoieMap()
            : base()
        {
            ToTable("TYPE_DE_VOIE");

            CodeSequence = CodeSequence.TYPE_DE_VOIE;

            Property(tdv => tdv.Id).HasColumnName("CODE_TYPE_DE_VOIE");
            Property(tdv => tdv.Libelle).HasColumnName("LIBELLE").HasMaxLength(50);
        }
    }
}
