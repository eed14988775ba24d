/*
 * Configures Voirie with the PATRIMOINE code sequence, shared with EspaceVert, and the VOIRIE
 * external numbering type, without mapping a table.
 */
using Dalrozo.Data.Models.Configuration;
using Dalrozo.Data.Models.Patrimoine;

namespace Dalrozo.Data.Mappings.Patrimoine
{
    public class VoirieMap : DalrozoEntityTypeConfiguration<Models.Patrimoine.Voirie>
    {
        public VoirieMap()
        {
            CodeSequence = CodeSequence.PATRIMOINE;
            TypeNumerotationExterne = TypeNumerotationExterne.VOIRIE;
        }
    }
}
