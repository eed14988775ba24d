/*
 * Storage location inside a store, linked to an optional parent location by key. LibelleComplet
 * holds the full label, up to 4000 characters, which ArticleMagasin displays.
 */
using System.ComponentModel.DataAnnotations;

namespace Dalrozo.Data.Models.Magasins
{
    public class MagasinLocalisation : Entity
    {
        #region Proprietes

        public int? MagasinLocalisationPereId { get; set; }

        public TypeMagasinLocalisation TypeMagasinLocalisation { get; set; }

        public int MagasinId { get; set; }
        public Magasin Magasin { get; set; }

        [Required]
        [StringLength(50)]
        public string Libelle { get; set; }

        [StringLength(4000)]
        public string LibelleComplet { get; set; }
    
        #endregion
    }
}
