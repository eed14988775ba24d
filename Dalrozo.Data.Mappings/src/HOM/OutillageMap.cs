/*
 * Registers Outillage with an empty constructor, so its mapping comes from base settings.
 */
using Dalrozo.Data.Models.HOM;

namespace Dalrozo.Data.Mappings.HOM
{
    public class OutillageMap : DalrozoEntityTypeConfiguration<Outillage>
    {
        public OutillageMap()
        {
		}
	}
}
