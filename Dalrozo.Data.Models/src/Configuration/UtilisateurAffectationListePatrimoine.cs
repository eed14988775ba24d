using Dalrozo.Data.Models.Patrimoine;
using Dalrozo.Data.Models.References;
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace Dalrozo.Data.Models.Configuration
{
    /// <summary>
    /// Stockage de l'affectation particulière à un utilisateur d'une liste de patrimoine
    /// </summary>
    public class UtilisateurAffectationListePatrimoine : TimeStampedEntity
    {
        /// <summary>
        /// Identifiant de l'utilisateur accédant à la liste
        /// </summary>
        public int UtilisateurId { get; set; }
        /// <summary>
        /// Utilisateur accédant à la liste d'affectation
        /// </summary>
        [JsonIgnore]
        [IgnoreDataMember]
        public Utilisateur Utilisateur { get; set; }
        /// <summary>
        /// Identifiant de la liste affectée
        /// </summary>
        public int ListePatrimoineId { get; set; }
        /// <summary>
        /// Liste affectée à l'utilisateur
        /// </summary>
        [JsonIgnore]
        [IgnoreDataMember]
        public virtual ListePatrimoine ListePatrimoine { get; set; }
        /// <summary>
        /// Type de liste patrimoine (pour les listes multi type : uniquement Voies et liaisons pour le moment)
        /// </summary>
        public TypeListePatrimoine TypeListePatrimoine { get; set; }
    }

    /// <summary>
    /// Stockage de l'affectation particulière à un utilisateur d'une nature d'activité
    /// </summary>
    public class UtilisateurAffectationNatureActivite : UtilisateurAffectationBase
    {
        /// <summary>
        /// Nature d'activité affectée
        /// </summary>
        public virtual NatureActivite NatureActivite { get; set; }
    }
}
