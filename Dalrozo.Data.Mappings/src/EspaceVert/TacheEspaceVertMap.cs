/*
 * Configures TacheEspaceVert only by setting the inherited CodeSequence and CodeNumerotation to
 * their EspaceVert values; no table or column is named here.
 */
using Dalrozo.Data.Models.Configuration;
using Dalrozo.Data.Models.EspaceVert;

namespace Dalrozo.Data.Mappings.EspaceVert
{
	public class TacheEspaceVertMap : DalrozoEntityTypeConfiguration<TacheEspaceVert>
	{
		public TacheEspaceVertMap()
		{
			CodeSequence = CodeSequence.EspaceVert;
			CodeNumerotation = CodeNumerotation.EspaceVert;
		}
	}
}
