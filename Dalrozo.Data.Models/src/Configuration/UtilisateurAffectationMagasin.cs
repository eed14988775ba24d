using Dalrozo.Data.Models.Magasins;

namespace Dalrozo.Data.Models.Configuration
{
    /// <summary>
    /// Stockage des affectations particulières à un utilisateur d'un magasin
    /// </summary>
    public class UtilisateurAffectationMagasin : UtilisateurAffectationBase
    {
        /// <summary>
        /// Magasin affecté
        /// </summary>
        public virtual Magasin Magasin { get; set; }
    }
}
