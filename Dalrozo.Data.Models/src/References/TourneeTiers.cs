/*
 * Links a tiers to a Tournee, with a short Ordre value for its place in the tournee.
 */
using Newtonsoft.Json;
using System.Xml.Serialization;

namespace Dalrozo.Data.Models.References
{
    /// <summary>
    /// Tournee.<br />
    /// </summary>
    public class TourneeTiers : Entity 
    {
        public int TourneeId { get; set; }

        public virtual Tournee Tournee { get; set; }

        /// <summary>
        /// The tiers is referenced by id only, with no navigation property.
        /// </summary>
        public int TiersId { get; set; }

        public short Ordre { get; set; }
    }
}
