using Dalrozo.Data.Models.Commun;
using System.Collections.Generic;

namespace Dalrozo.Data.Models.Patrimoine
{
    /// <summary>
    /// Template holding default characteristics from which declarative elements are created.
    /// </summary>
    public class ModeleElement : GroupeModelesElement
    {
        /// <summary>
        /// Type d'élément: élément modèle
        /// </summary>
        public override TypeElement TypeElement { get { return TypeElement.Modele; } }

        /// <summary>
        /// Caractéristiques associées a ce modèle
        /// </summary>
        public virtual ICollection<CaracteristiqueValeurDefaut> Caracteristiques { get; set; }
    }
}
