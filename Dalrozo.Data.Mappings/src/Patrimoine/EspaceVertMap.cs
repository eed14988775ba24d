/*
 * Configures EspaceVert with the PATRIMOINE code sequence and the EV external numbering type,
 * mapping no table or columns itself.
 */
using Dalrozo.Data.Models.Configuration;
using Dalrozo.Data.Models.Patrimoine;

namespace Dalrozo.Data.Mappings.Patrimoine
{
    public class EspaceVertMap : DalrozoEntityTypeConfiguration<Models.Patrimoine.EspaceVert>
    {
        public EspaceVertMap()
        {
            CodeSequence = CodeSequence.PATRIMOINE;
            TypeNumerotationExterne = TypeNumerotationExterne.EV;
        }
    }
}
