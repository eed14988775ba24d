/*
 * Sets only the sequence and numbering codes for TacheVoirie; its table and columns follow the
 * base mapping or EF conventions.
 */
using Dalrozo.Data.Models.Configuration;
using Dalrozo.Data.Models.Voirie;

namespace Dalrozo.Data.Mappings.Voirie
{
    public class TacheVoirieMap : DalrozoEntityTypeConfiguration<TacheVoirie>
    {
        public TacheVoirieMap()
        {
            CodeSequence = CodeSequence.TacheVoirie;
            CodeNumerotation = CodeNumerotation.TacheDeVoirie;
        }
    }
}
