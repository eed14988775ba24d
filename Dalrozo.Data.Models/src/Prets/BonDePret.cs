using Dalrozo.Data.Models.Magasins;
using Dalrozo.Data.Models.Ressources;
using System.ComponentModel.DataAnnotations.Schema;
using Newtonsoft.Json;
using System.Xml.Serialization;

namespace Dalrozo.Data.Models.Prets
{
    /// <summary>
    /// Bon de réservation du matériel chez __DALROZO_BASE__.
    /// </summary>
    public class BonDePret : NumberEntity 
    {

        /// <summary>
        /// Optional managing third party; null when none is assigned.
        /// </summary>
        public int? TiersGestionnaireId { get; set; }

        public virtual Tiers TiersGestionnaire { get; set; }
    }
}
