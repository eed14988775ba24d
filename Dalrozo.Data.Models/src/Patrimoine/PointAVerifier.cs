using Newtonsoft.Json;
using System.Runtime.Serialization;

namespace Dalrozo.Data.Models.Patrimoine
{
    /// <summary>
    /// Point to check within a control template, graded against a category of states.
    /// </summary>
    public class PointAVerifier : Entity
    {
        /// <summary>
        /// Identifiant du modèle de contrôle
        /// </summary>
        public int ModeleControleId { get; set; }

        /// <summary>
        /// Modèle de contrôle; hors sérialisation, le modèle portant déjà ses points à vérifier.
        /// </summary>
        [JsonIgnore, IgnoreDataMember]
        public virtual ModeleControle ModeleControle { get; set; }

        /// <summary>
        /// Libellé du point à vérifier
        /// </summary>
        public string Libelle { get; set; }

        /// <summary>
        /// Identifiant de la catégorie d'états
        /// </summary>
        public int CategorieEtatsId { get; set; }

        /// <summary>
        /// Catégorie d'états
        /// </summary>
        public virtual CategorieEtatControle CategorieEtats { get; set; }

        /// <summary>
        /// Identifiant de l'état de contrôle par défaut
        /// </summary>
        public int? EtatControleDefautId { get; set; }
    }
}
