/*
 * Registers Materiel with an empty constructor, leaving its mapping to base settings.
 */
using Dalrozo.Data.Models.HOM;
using System.ComponentModel.DataAnnotations.Schema;

namespace Dalrozo.Data.Mappings.HOM
{
    public class MaterielMap : DalrozoEntityTypeConfiguration<Materiel>
    {
        public MaterielMap()
        {
		}
	}
}
