using Dalrozo.Data.Models.Commun;
using Newtonsoft.Json;
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;

namespace Dalrozo.Data.Models.Patrimoine
{
    /// <summary>
    /// Template folder. It can nest other folders and hold element templates.
    /// </summary>
    [KnownType(typeof(ModeleElement))]
    [KnownType(typeof(GroupeModelesElement))]
    public class GroupeModelesElement : ElementBase
    {
        /// <summary>
        /// Type d'élément: groupe de modèle
        /// </summary>
        public override TypeElement TypeElement { get { return TypeElement.GroupeModele; } }

        /// <summary>
        /// Identifiant du groupe de modèle parent. Null si le groupe est à la racine.
        /// </summary>
        public int? ParentId { get; set; }

        /// <summary>
        /// Groupe de modèle parent. Null si le groupe est à la racine.
        /// </summary>
        public virtual GroupeModelesElement Parent { get; set; }
    }
}
