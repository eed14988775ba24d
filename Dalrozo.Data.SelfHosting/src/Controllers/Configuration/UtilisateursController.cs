namespace Dalrozo.Data.SelfHosting.Controllers.Configuration
{
    using System;
    using System.Linq;
    using System.Web.Http;
    using Dalrozo.Data.Models.Configuration;
    using Dalrozo.Data.Services.Configuration;

    /// <summary>
    /// Contrôleur Web OData pour les <see cref="Utilisateur">utilisateurs</see>.
    /// </summary>
    public class UtilisateursController : DalrozoApiController<IUtilisateursService>
    {
        /// <summary>
        /// Initialise une nouvelle instance de la classe <see cref="UtilisateursController"/>.
        /// </summary>
        /// <param name="service">Le service métier des <see cref="Utilisateur"/>.</param>
        /// <param name="context">Le <see cref="IContext"/> d'accès aux données.</param>
        public UtilisateursController(IContext context, IUtilisateursService utilisateursService)
            : base(context, utilisateursService)
        {
            // Ajouté pour permettre l'initialisation de la classe à partir de l'UI.
        }

        /// <summary>
        /// Permet de récupérer tous les utilisateurs sans leur mot de passé.
        /// </summary>
        /// <returns>Retourne sans le mot de passe de l'utilisateur pour la sérialisation de l'objet.</returns>
        [ActionName("Default")]
        public IQueryable<UtilisateurSansMotDePasse> GetUtilisateurs()
        {
            // The projection builds a new type carrying only Login, Id and Name, so the password
            // never reaches the serialized response; adding a member here exposes it to every
            // caller.
            return Service.Queries().Select(u => new UtilisateurSansMotDePasse { Login = u.Login, Id = u.Id, Name = u.Name });
        }

        /// <summary>
        /// Permet de récupérer l'identifiant agent d'un utilisateur à partir de son login.
        /// </summary>
        /// <param name="login">Le login de l'utilisateur dont on souhaite l'identifiant agent.</param>
        /// <returns>Retourne le <see cref="Agent.CodeTiers"/>/<see cref="AgentLight.CodeTiers"/> de l'utilisateur.</returns>
        [ActionName("GetAgentId")]
        public int? GetAgentIdByUtilisateurLogin(string login)
        {
            // The login match ignores case because both sides are lowered; an unknown login yields
            // null. If several users share a login differing only by case, the first row in store
            // order wins.
            return Service.Queries()
                          .Where(u => u.Login.ToLower() == login.ToLower())
                          .Select(u => u.CodeTiers)
                          .FirstOrDefault();
        }
    }
}
