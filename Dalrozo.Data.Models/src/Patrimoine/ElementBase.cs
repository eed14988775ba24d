using Dalrozo.Data.Models.Commun;
using System.Runtime.Serialization;

namespace Dalrozo.Data.Models.Patrimoine
{
    /// <summary>
    /// KnownType lets DataContract serialization resolve the concrete subtype behind an ElementBase
    /// reference.
    /// </summary>
    [KnownType(typeof(ElementDeclaratif))]
    [KnownType(typeof(ModeleElement))]
    [KnownType(typeof(GroupeElements))]
    [KnownType(typeof(GroupeModelesElement))]
    public abstract class ElementBase : Entity
    {
        /// <summary>
        /// Type de l'élément : est-ce un groupe, un modèle de groupe, un élément, un modèle d'élément ?
        /// </summary>
        public abstract TypeElement TypeElement { get; }
        
        /// <summary>
        /// Libellé de l'élément
        /// </summary>
        public string Libelle { get; set; }

        /// <summary>
        /// Patrimoine concerné par cet élément : un batiment, un équipement, un matériel informatique ou un véhicule.
        /// La classe TypePatrimoine est équivalente au champ MasqTypePatrimoine qui est un CONCERNE* dont la valeur Table est définie dans LUTRAD et
        /// dont la valeur Cod est utilisée ici en numérique. Documents CONCERNE dans LUTRAD et les MASQ_TYPE* dans les différentes tables Lot
        /// </summary>
        public TypePatrimoine TypePatrimoine { get; set; }

        /// <summary>
        /// Indique si l'élément peut être modifié ou non par l'utilisateur 
        /// </summary>
        public bool Modifiable { get; set; }

        /// <summary>
        /// Indique l'icone afficher pour l'élément 
        /// </summary>
        public IconId IconId { get; set; }
    }
}
