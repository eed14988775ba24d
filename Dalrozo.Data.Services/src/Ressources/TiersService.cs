/*
 * Looks up third parties (Tiers), mostly by the role they hold, for lookup lists, synchronisation
 * and handheld user lists. Most queries join TiersRole and keep active rows whose role period
 * covers DateTime.Now: the start is on or before now and the end is null or later. Distinct keeps
 * one row per third party that holds several matching roles. Restricted lookups hand a query
 * factory to DroitsRestrictifsService.GetAuthorizedQuery, and their Count methods reuse those
 * queries. Methods that build lists call ToList between Context.Initialize(false) and
 * Context.Initialize(true), and several results are materialized when Context.IsPostgre() is true.
 */
using Dalrozo.Data.Models;
using Dalrozo.Data.Models.Configuration;
using Dalrozo.Data.Models.Magasins;
using Dalrozo.Data.Models.Ressources;
using Dalrozo.Data.Services.Configuration;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Data.Entity.Core.Objects;
using System.Data.Entity.SqlServer;
using System.Linq;
using System.Linq.Expressions;

namespace Dalrozo.Data.Services.Ressources
{
    public partial class TiersService : Service<Tiers>, ITiersService
    {
        /// <summary>
        /// Stores the two collaborating services. UtilisateursService is used only by
        /// GetCurrentAffectation to find the connected user. DroitsRestrictifsService is used only
        /// by the restricted lookups.
        /// </summary>
        public TiersService(IDbContext dbContext, IUtilisateursService utilisateursService, IDroitsRestrictifsService droitsRestrictifsService) :
            base(dbContext)
        {
            UtilisateursService = utilisateursService;
            DroitsRestrictifsService = droitsRestrictifsService;
        }

        private IUtilisateursService UtilisateursService { get; set; }
        private IDroitsRestrictifsService DroitsRestrictifsService { get; set; }

        public IQueryable<Tiers> GetServices(params RoleId[] roles)
        {
            // Same filter as GetFournisseurs, on the departments: active, holding one of the roles
            // at the current date. The query stays deferred.
            return (from t in Set<Models.Ressources.Service>() join tr in Set<TiersRole>() on t.Id equals tr.TiersId where roles.Contains(tr.RoleId) && tr.DateDeDebut <= DateTime.Now && (tr.DateDeFin == null || tr.DateDeFin > DateTime.Now) && t.Actif select t).Include(x => x.TiersRoles).AsNoTracking().Distinct();
        }

        /// <summary>
        /// Counts over the deferred GetServices query after Distinct. With roles [A, B], a
        /// department holding both roles yields two joined rows, Distinct reduces them to one, and
        /// the count is 1.
        /// </summary>
        public int GetServicesCount(params RoleId[] roles)
        {
            return this.GetServices(roles).Select(s => s.Id).Count();
        }

        public List<Models.Ressources.Service> GetServicesForSynchro(params RoleId[] roles)
        {
            // Same bracketing and filter as GetFournisseursForSynchro, on the departments.
            Context.Initialize(false);
            // ToList runs the query before Initialize(true) is called, so the whole list is read
            // while the context is in the Initialize(false) state.
            List<Models.Ressources.Service> l = (from t in Set<Models.Ressources.Service>() join tr in Set<TiersRole>() on t.Id equals tr.TiersId where roles.Contains(tr.RoleId) && tr.DateDeDebut <= DateTime.Now && (tr.DateDeFin == null || tr.DateDeFin > DateTime.Now) && t.Actif select t).Include(x => x.TiersRoles).AsNoTracking().Distinct().ToList();
            Context.Initialize(true);
            return l;
        }

        public List<Tiers> GetAssociationEtDiverTiersFoSynchro(params RoleId[] roles)
        {
            // Associations and miscellaneous third parties have no subtype of their own: they are
            // the Tiers rows of those two types, filtered like GetFournisseursForSynchro.
            Context.Initialize(false);
            List<Tiers> l = (from t in Set<Tiers>() join tr in Set<TiersRole>() on t.Id equals tr.TiersId where (t.Type == TypeTiers.Association || t.Type == TypeTiers.DiversTiers) && roles.Contains(tr.RoleId) && tr.DateDeDebut <= DateTime.Now && (tr.DateDeFin == null || tr.DateDeFin > DateTime.Now) && t.Actif select t).Include(x => x.TiersRoles).AsNoTracking().Distinct().ToList();
            Context.Initialize(true);
            return l;
        }

        /// <summary>
        /// Same role, date and Actif filter on the supplier subtype, materialized inside the
        /// Initialize(false)/Initialize(true) bracket.
        /// </summary>
        public List<Fournisseur> GetFournisseursForSynchro(params RoleId[] roles)
        {
            Context.Initialize(false);
            List<Fournisseur> l;
            if (Context.IsPostgre())
            {
                l = (from t in Set<Fournisseur>() join tr in Set<TiersRole>() on t.Id equals tr.TiersId where roles.Contains(tr.RoleId) && tr.DateDeDebut <= DateTime.Now && (tr.DateDeFin == null || tr.DateDeFin > DateTime.Now) && t.Actif select t).Include(x => x.TiersRoles).AsNoTracking().Distinct().ToList();
            } else
            {
                l = (from t in Set<Fournisseur>() join tr in Set<TiersRole>() on t.Id equals tr.TiersId where roles.Contains(tr.RoleId) && tr.DateDeDebut <= DateTime.Now && (tr.DateDeFin == null || tr.DateDeFin > DateTime.Now) && t.Actif select t).Include(x => x.TiersRoles).AsNoTracking().Distinct().ToList();
            }
            Context.Initialize(true);
            return l;
        }
        /// <summary>
        /// Builds a deferred supplier query with the same filter. It is returned as
        /// IQueryable&lt;Tiers&gt; through covariance so it can be combined by Union with
        /// GetServices results.
        /// </summary>
        public IQueryable<Tiers> GetFournisseurs(params RoleId[] roles)
        {
            Context.Initialize(false);
            IQueryable<Fournisseur> s;
            if (Context.IsPostgre())
            {
                s = (from t in Set<Fournisseur>() join tr in Set<TiersRole>() on t.Id equals tr.TiersId where roles.Contains(tr.RoleId) && tr.DateDeDebut <= DateTime.Now && (tr.DateDeFin == null || tr.DateDeFin > DateTime.Now) && t.Actif select t).Include(x => x.TiersRoles).AsNoTracking().Distinct();
            } else
            {
                s = (from t in Set<Fournisseur>() join tr in Set<TiersRole>() on t.Id equals tr.TiersId where roles.Contains(tr.RoleId) && tr.DateDeDebut <= DateTime.Now && (tr.DateDeFin == null || tr.DateDeFin > DateTime.Now) && t.Actif select t).Include(x => x.TiersRoles).AsNoTracking().Distinct();
            }
            Context.Initialize(true);
            return s;
        }

        public IQueryable<Tiers> GetAteliersExecutants()
        {
            // The factory ignores its date argument. Its base set is the departments and suppliers
            // holding AtelierExecutant, and Union drops a third party found in both. s => s.Id is
            // the key selector passed with the affectation type.
            return DroitsRestrictifsService.GetAuthorizedQuery<Tiers>(AffectationType.UtilisateurPourAteliersExecutantDesInterventions, null, date =>
            {
                return GetServices(RoleId.AtelierExecutant).Union(GetFournisseurs(RoleId.AtelierExecutant));
            }, s => s.Id).AsNoTracking();
        }
        public int GetAteliersExecutantsCount()
        {
            // Counts the Ids of the authorized query returned by GetAteliersExecutants, so this
            // count matches the list the user sees.
            return this.GetAteliersExecutants().Select(s => s.Id).Count();
        }
        public IQueryable<Tiers> GetAteliersExecutantsOR()
        {
            // Unlike GetAteliersExecutants, only departments holding AtelierExecutantOR form the
            // base set; suppliers are not included.
            return DroitsRestrictifsService.GetAuthorizedQuery<Tiers>(AffectationType.UtilisateurPourAteliersExecutantDesOR, null, date =>
            {
                return GetServices(RoleId.AtelierExecutantOR);
            }, s => s.Id).AsNoTracking();
        } 
        public int GetAteliersExecutantsORCount()
        {
            return this.GetAteliersExecutantsOR().Select(s => s.Id).Count();
        }

        public IQueryable<Tiers> GetServicesDemandeursDInterventions()
        {
            // The base set is departments and suppliers holding ServiceDemandeur, merged with
            // Union, under the UtilisateurPourServicesDemandeursDInterventions affectation type.
            return DroitsRestrictifsService.GetAuthorizedQuery<Tiers>(AffectationType.UtilisateurPourServicesDemandeursDInterventions, null, date =>
            {
                return GetServices(RoleId.ServiceDemandeur).Union(GetFournisseurs(RoleId.ServiceDemandeur));
            }, s => s.Id).AsNoTracking();
        }
        public int GetServicesDemandeursDInterventionsCount()
        {
            return this.GetServicesDemandeursDInterventions().Select(s => s.Id).Count();
        }

        public IQueryable<Tiers> GetServicesGestionnairesDInterventions()
        {
            // Only departments holding GestionnaireInterventions form the base set.
            return DroitsRestrictifsService.GetAuthorizedQuery<Tiers>(AffectationType.UtilisateurPourServicesGestionnairesDInterventions, null, date =>
            {
                return GetServices(RoleId.GestionnaireInterventions);
            }, s => s.Id).AsNoTracking();
        }

        public IQueryable<UtilisateurCB> GetMagasiniers()
        {
            // Storekeepers are built with withLogin set to true, so each row carries the login of
            // the linked user account.
            return this.GetUtilisateursCB(RoleId.Magasinier, true);
        }

        /// <summary>
        /// Active third parties holding the role at the current date, as UtilisateurCB rows sorted
        /// like GetLivreurs. With withLogin, Login comes from the user account linked to the third
        /// party (left join on CodeTiers, so a third party without an account keeps it null). The
        /// password is not copied: ConnectDalrozoCB does not check the user's own password.
        /// </summary>
        private IQueryable<UtilisateurCB> GetUtilisateursCB(RoleId role, bool withLogin)
        {
            // A third party linked to several user accounts yields one row per account, because
            // the left join on CodeTiers is not followed by a Distinct.
            var query = from t in Set().AsNoTracking()
                        join tr in Set<TiersRole>() on t.Id equals tr.TiersId
                        where (int) tr.RoleId == (int) role && tr.DateDeDebut <= DateTime.Now && (tr.DateDeFin == null || tr.DateDeFin > DateTime.Now) && t.Actif
                        join u in Set<Utilisateur>() on (int?) t.Id equals u.CodeTiers into utilisateurs
                        from u in utilisateurs.DefaultIfEmpty()
                        orderby t.Prenom, t.Nom
                        select new UtilisateurCB { Id = t.Id, Login = withLogin ? u.Login : null, Name = t.Prenom == null ? t.Nom : t.Prenom + " " + t.Nom, Number = t.Numero };
            // As in GetLivreurs, the result is materialized on PostgreSQL.
            return Context.IsPostgre() ? query.ToList().AsQueryable() : query;
        }

        /// <summary>
        /// Delivery people are built without the user join, so Login stays unset. Name concatenates
        /// first and last name: Prenom "A" with Nom "B" gives "A B", and a null Prenom gives just
        /// "B".
        /// </summary>
        public IQueryable<UtilisateurCB> GetLivreurs()
        {
            // On SQL Server the query is returned deferred. On PostgreSQL it is read into a list
            // first.
            if (!Context.IsPostgre())
            {
                return from t in Set().AsNoTracking() join tr in Set<TiersRole>() on t.Id equals tr.TiersId where (int) tr.RoleId == (int) RoleId.Livreur && tr.DateDeDebut <= DateTime.Now && (tr.DateDeFin == null || tr.DateDeFin > DateTime.Now) && t.Actif orderby t.Prenom, t.Nom select new UtilisateurCB { Id = t.Id, Name = t.Prenom == null ? t.Nom : t.Prenom + " " + t.Nom, Number = t.Numero };
            } else
            {               
                return (from t in Set().AsNoTracking() join tr in Set<TiersRole>() on t.Id equals tr.TiersId where (int) tr.RoleId == (int) RoleId.Livreur && tr.DateDeDebut <= DateTime.Now && (tr.DateDeFin == null || tr.DateDeFin > DateTime.Now) && t.Actif orderby t.Prenom, t.Nom select new UtilisateurCB { Id = t.Id, Name = t.Prenom == null ? t.Nom : t.Prenom + " " + t.Nom, Number = t.Numero }).ToList().AsQueryable();
            }
        }

        /// <summary>
        /// Returns the first assignment whose period covers now, or null when none does. There is
        /// no OrderBy, so when periods overlap, which row comes first is not fixed by this code.
        /// </summary>
        public TiersAffectation GetCurrentAffectation(int tiersId)
        {
            return Set<TiersAffectation>().Where(taf => taf.TiersId == tiersId && taf.DateDeDebut <= DateTime.Now && (taf.DateDeFin == null || taf.DateDeFin > DateTime.Now)).FirstOrDefault();
        }

        /// <summary>
        /// Resolves the connected user to a third party through CodeTiers. It returns null when
        /// nobody is connected, when the user has no CodeTiers, or when that third party has no
        /// current assignment.
        /// </summary>
        public TiersAffectation GetCurrentAffectation()
        {
            Utilisateur user = UtilisateursService.GetConnectedUser();

            if (user == null || !user.CodeTiers.HasValue)
            {
                return null;
            }

            TiersAffectation taf = GetCurrentAffectation(user.CodeTiers.Value);

            if (taf == null)
            {
                return null;
            }

            return taf;
        }

        /// <summary>
        /// Keeps active third parties that have an assignment covering now. When role is null,
        /// every such third party is kept.
        /// </summary>
        public IQueryable<Tiers> GetServicesLight(RoleId? role)
        {
            Context.Initialize(false);
            IQueryable<Tiers> queryResult =
                Queries()
                    .Where(t => t.Actif
                        && t.Affectations.FirstOrDefault(ta => ta.DateDeDebut <= System.DateTime.Now && (ta.DateDeFin == null || ta.DateDeFin > System.DateTime.Now)) != null
                    ).AsNoTracking();
            // The role filter only needs a TiersRole with that role. Unlike GetServices, it does
            // not check the role's start and end dates.
            if (role != null)
            {
                queryResult =
                    queryResult
                        .Where(t => t.TiersRoles.FirstOrDefault(tr => (int?)tr.RoleId == (int?)role) != null);
            }
            // Materializes the result before Initialize(true) is called and wraps the list back as
            // IQueryable for callers.
            queryResult = queryResult.ToList().AsQueryable();
            Context.Initialize(true);
            return queryResult;
        }

        /// <summary>
        /// Returns null when the id does not exist or the third party is inactive. Queries() is
        /// used here instead of Set, as in GetServicesLight.
        /// </summary>
        public Tiers GetServiceLightById(int id)
        {
            Context.Initialize(false);
            Tiers queryResult =
                Queries()
                    .Where(t => t.Actif && t.Id == id)
                    .FirstOrDefault();
            Context.Initialize(true);
            return queryResult;
        }

        public IQueryable<Tiers> GetTiersFromIds(IEnumerable<int> listTiersIds)
        {
            Context.Initialize(false);
            // A membership filter on the in-memory ids: an empty list yields no rows, and a
            // duplicate id still gives its third party once.
            return Set<Tiers>()
                .AsNoTracking()
                .Where(t => t.Actif && listTiersIds.Contains(t.Id));
        }

        /// <summary>
        /// Filters only on the type: there is no Actif, role or date filter. Results are sorted by
        /// Nom then Prenom, and an empty typeTiers array yields no rows.
        /// </summary>
        public IQueryable<Tiers> GetServicesByType(params TypeTiers[] typeTiers)
        {
            // On PostgreSQL the sorted result is read into a list and wrapped as IQueryable.
            // Otherwise the same query stays deferred.
            if (Context.IsPostgre())
            {
                return Set().AsNoTracking().Where(t => typeTiers.Contains(t.Type)).OrderBy(t => t.Nom).ThenBy(t => t.Prenom).ToList().AsQueryable().AsNoTracking();
            }
            return Set().Where(t => typeTiers.Contains(t.Type)).OrderBy(t => t.Nom).ThenBy(t => t.Prenom).AsNoTracking();
        }
    }
}
