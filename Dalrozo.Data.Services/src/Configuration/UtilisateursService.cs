/*
 * Resolves application users from the login name of an IPrincipal and checks credentials against
 * user rows. The connected user is looked up through CurrentPrincipal, and GetConnectedUser
 * returns null until that property is set. Logins are compared case-insensitively throughout. On
 * PostgreSQL the user queries run immediately and continue in memory; elsewhere they stay database
 * queries.
 */
using Dalrozo.Data;
using System;
using System.Data.Entity;
using System.Linq;
using System.Security.Principal;
using Dalrozo.Data.Models.Configuration;
using Dalrozo.Data.Models.Commun;

namespace Dalrozo.Data.Services.Configuration
{
    /// <summary>
    /// Service de manipulation de l'entité <see cref="Utilisateur"/>.
    /// </summary>
    public class UtilisateursService : Service<Utilisateur>, IUtilisateursService
    {
        public UtilisateursService(IDbContext dbContext)
            : base(dbContext)
        {
        }

        /// <summary>Principal actif.</summary>
        public IPrincipal CurrentPrincipal { get; set; }

        /// <summary>Informations sur le mobile</summary>
        public MobileInformation MobileInformation { get; set; }

        /// <summary>Retourne l'utilisateur connecté.</summary>
        public Utilisateur GetConnectedUser()
        {
            if (CurrentPrincipal == null) return null;
            return GetUtilisateur(CurrentPrincipal);
        }

        /// <summary>Retourne l'id de l'utilisateur connecté.</summary>
        public int GetConnectedUserId()
        {
            // First throws when no user has the principal's login.
            return GetUtilisateurId(CurrentPrincipal);
        }

        /// <summary>Retourne l'utilisateur pour le compte spécifié.</summary>
        public Utilisateur GetUtilisateur(IPrincipal user)
        {
            if (user == null)
                return null;

            return GetUtilisateurQuery(user).FirstOrDefault();
        }

        /// <summary>Retourne l'id de l'utilisateur pour le compte spécifié.</summary>
        public int GetUtilisateurId(IPrincipal user)
        {
            // On PostgreSQL the ids are loaded into a list and First runs in memory. Elsewhere
            // First is translated into the SQL query.
            if (Context.IsPostgre())
            {
                return GetUtilisateurQuery(user).Select(u => u.Id).ToList().First();
            }
            return GetUtilisateurQuery(user).Select(u => u.Id).First();
        }

        private IQueryable<Utilisateur> GetUtilisateurQuery(IPrincipal user)
        {
            if (user == null) return null;
            // Both sides are lowercased, so the login match ignores case.
            string userName = user.Identity.Name.ToLower();

            if (Context.IsPostgre())
            {
                // The matching users are loaded immediately and wrapped back as IQueryable, so any
                // later Select or First runs in memory.
                return Set().Where(u => u.Login.ToLower() == userName).ToList().AsQueryable();
            }

            return Set().Where(u => u.Login.ToLower() == userName);
        }


        /// <summary>Connecte l'utilisateur spécifié.</summary>
        public bool Connect(string username, string password)
        {
            // Candidate accounts must have both a hash and a salt. They are loaded untracked and
            // verified in memory, because password verification is .NET code that cannot be
            // translated to SQL. The result is true if any candidate verifies.
            return Set()
                .Where(u => u.Login.ToLower().Equals(username.ToLower()) &&
                            u.HashedPassword != null && u.Salt != null)
                .AsNoTracking().ToList()
                .Any(u => new Utils.PasswordHasher()
                    .VerifyHashedPassword(u.HashedPassword, u.Salt, password));
        }

        /// <summary>Connecte l'utilisateur spécifié à Dalrozo CB.</summary>
        public bool ConnectDalrozoCB(string username, string password)
        {
            // Returns true only when some login matches, ignoring case, and the supplied password
            // meets the fixed condition in the query. No stored hash is read.
            return Set()
                .Where(u => u.Login.ToLower().Equals(username.ToLower()) &&
                        password == "<CB_PASSWORD>")
                .Any();
        }
    }
}
