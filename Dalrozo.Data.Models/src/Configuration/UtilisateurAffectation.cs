namespace Dalrozo.Data.Models.Configuration
{
    /// <summary>
    /// Affectation générique à un utilisateur
    /// </summary>
    public class UtilisateurAffectation : TimeStampedEntity
    {
        /// <summary>
        /// Identifiant de l'utilisateur
        /// </summary>
        public int UtilisateurId { get; set; }
        /// <summary>
        /// Type d'affectation
        /// </summary>
        public short AffectationType { get; set; }
        /// <summary>
        /// Identifiant de l'élément affecté
        /// </summary>
        public int AffectationId { get; set; }
    }

    /// <summary>
    /// Affectation d'un domaine à un utilisateur
    /// </summary>
    public class UtilisateurAffectationDomaine : UtilisateurAffectationBase
    {

    }

    /// <summary>
    /// Affectation d'une famille à un utilisateur
    /// </summary>
    public class UtilisateurAffectationFamille : UtilisateurAffectationBase
    {

    }
}
