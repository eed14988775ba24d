using Dalrozo.Data.Models.Commun;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Dalrozo.Data.Models.Patrimoine
{
    /// <summary>
    /// Concrete element that belongs to a group and carries characteristic values. It may have been
    /// created from a template.
    /// </summary>
    public class ElementDeclaratif : GroupeElements
    {
        /// <summary>
        /// Type d'élément: élément déclaratif
        /// </summary>
        public override TypeElement TypeElement { get { return TypeElement.Element; } }

        /// <summary>
        /// Identifiant du modèle d'élément utilisé pour créer l'élément déclaratif. Null si le modèle n'a pas été utilisé ou a été supprimé.
        /// </summary>
        public int? ModeleId { get; set; }

        /// <summary>
        /// Modèle d'élément associés à cet l'élément déclaratif. Null si le modèle n'a pas été utilisé ou a été supprimé.
        /// </summary>
        [IgnoreDataMember, JsonIgnore]
        public ElementBase Modele { get; set; }

        /// <summary>
        /// Caractéristiques associées à cet élément déclaratif.
        /// </summary>
        public virtual ICollection<CaracteristiqueValeurDefaut> Caracteristiques { get; set; }
    }
}
