using Dalrozo.Data.Models.Configuration;
using Dalrozo.Data.Models.Commun;
using System.Security.Principal;

namespace Dalrozo.Data.Services.Configuration
{
    /// <summary>
    /// Service des utilisateurs
    /// </summary>
    public interface IUtilisateursService : IService<Utilisateur>
    {
        /// <summary>
        /// Le principal current de l'utilisateur
        /// </summary>
        IPrincipal CurrentPrincipal
        {
            // Connect and ConnectDalrozoCB also set the current user when they succeed, so a
            // principal assigned here can be replaced by a later successful login.
            get;
            // The setter is public on the interface, so any caller holding the service can change
            // which principal GetConnectedUser and GetConnectedUserId are expected to work from.
            set;
        }

        /// <summary>
        /// Les information du device mobile
        /// </summary>
        MobileInformation MobileInformation
        {
            // Holds information about the mobile device that goes with the current session. It
            // sits beside CurrentPrincipal, so both are settable on the same service instance.
            get;
            // Settable by callers, so it may be unset (null) when no mobile device information was
            // supplied.
            set;
        }

        /// <summary>
        /// Retourne l'utilisateur connecté
        /// </summary>
        /// <returns></returns>
        Utilisateur GetConnectedUser();

        /// <summary>
        /// Retourne l'id de l'utilisateur connecté
        /// (0 si aucun n'est connecté)
        /// </summary>
        /// <returns></returns>
        int GetConnectedUserId();

        /// <summary>
        /// Retourne l'utilisateur rattaché à un Principal
        /// </summary>
        /// <param name="user">objet Principal</param>
        /// <returns>L'utilisateur     ou null</returns>
        Utilisateur GetUtilisateur(IPrincipal user);

        /// <summary>
        /// Retourne l'id de l'utilisateur rattaché à un Principal
        /// </summary>
        /// <param name="user">objet Principal</param>
        /// <returns>L'id de l'utilisateur</returns>
        int GetUtilisateurId(IPrincipal user);

        /// <summary>
        /// Décide si l'utilisateur correspond à l'utilisateur de la base de données
        /// L'utilisateur est mis comme utilisateur courant en cas de succès
        /// </summary>
        /// <param name="username">L'utilisateur</param>
        /// <param name="password">Le mot de passe</param>
        /// <returns>Le résultat de le connexion, retourne false si la connexion a échouée</returns>
        bool Connect(string username, string password);

        /// <summary>
        /// Décide si l'utilisateur correspond à l'utilisateur CB de la base de données
        /// L'utilisateur est mis comme utilisateur courant en cas de succès
        /// </summary>
        /// <param name="username">L'utilisateur</param>
        /// <param name="password">Le mot de passe</param>
        /// <returns>Le résultat de le connexion, retourne false si la connexion a échouée</returns>
        bool ConnectDalrozoCB(string username, string password);
    }
}
