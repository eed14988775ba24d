/*
 * Store with a required label of up to 50 characters, an optional short number, and a Tiers linked
 * through CollectiviteId.
 */
using Dalrozo.Data.Models.Ressources;
using System.ComponentModel.DataAnnotations;

namespace Dalrozo.Data.Models.Magasins
{
    public class Magasin : Entity
    {
        #region Proprietes

        [Required]
        [StringLength(50)]
        public string Libelle { get; set; }

        [StringLength(10)]
        public string Number { get; set; }

        public int CollectiviteId { get; set; }
        public virtual Tiers Collectivite { get; set; }
        #endregion
    }
}
