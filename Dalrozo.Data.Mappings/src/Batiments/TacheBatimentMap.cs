/*
 * Configures building tasks by setting only their sequence and numbering codes; this constructor
 * maps no table, column or relationship itself.
 */
using Dalrozo.Data.Models.Batiment;
using Dalrozo.Data.Mappings.Common;
using Dalrozo.Data.Mappings.Ressources;
using Dalrozo.Data.Models.Configuration;

namespace Dalrozo.Data.Mappings.Batiments
{
	public class TacheBatimentMap : DalrozoEntityTypeConfiguration<TacheBatiment>
	{
		public TacheBatimentMap()
		{
			CodeSequence = CodeSequence.TACHEBATIMENT;
			CodeNumerotation = CodeNumerotation.TACHEBATIMENT;
		}
	}
}
