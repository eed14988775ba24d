using Dalrozo.Data.Models.Patrimoine;

namespace Dalrozo.Data.Models.Configuration
{
    /// <summary>
    /// Affectation d'une nature patrimoine à un utilisateur
    /// </summary>
    public class UtilisateurAffectationNaturePatrimoine : Entity
    {
        /// <summary>
        /// Identifiant de l'utilisateur
        /// </summary>
        public int UtilisateurId { get; set; }
        /// <summary>
        /// Identifiant de la nature patrimoine
        /// </summary>
        public int NaturePatrimoineId { get; set; }
        /// <summary>
        /// Identifiant de la collectivité(null si pas de collectivité)
        /// </summary>
        public int? CollectiviteId { get; set; }
        /// <summary>
        /// Indique si la nature ne comporte pas de collectivité
        /// </summary>
        public bool SansCollectivite { get; set; }
    }
}
