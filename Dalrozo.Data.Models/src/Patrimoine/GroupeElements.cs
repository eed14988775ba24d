using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace Dalrozo.Data.Models.Patrimoine
{
    /// <summary>
    /// Folder of declarative elements. Groups nest through ParentId.
    /// </summary>
    [KnownType(typeof(ElementDeclaratif))]
    [KnownType(typeof(GroupeElements))]
    public class GroupeElements : ElementBase
    {
        /// <summary>
        /// Type d'élément: groupe
        /// </summary>
        public override TypeElement TypeElement { get { return TypeElement.Groupe; } }

        /// <summary>
        /// Identifiant du groupe parent (null si racine)
        /// </summary>
        public int? ParentId { get; set; }

        /// <summary>
        /// Groupe parent (null si racine)
        /// </summary>
        [IgnoreDataMember, JsonIgnore]
        public virtual GroupeElements Parent { get; set; }
    }
}
