/*
 * Builds queries over Agent records that hold a current PointDeVente_Suite tiers role. It can
 * limit them by the restrictive rights for points of sale, or, for synchronisation, skip that
 * limit. For listing and counting, the database kind reported by the context picks the route. On
 * some databases, a query builder and a key selector go to
 * DroitsRestrictifsService.GetAuthorizedQuery. On the rest, agents and their affectations are
 * loaded into memory and joined with the rights list from GetAffectations. Every route repeats the
 * same role filter, so a change to it must be made in each copy.
 */
using Dalrozo.Data.Models.Ressources;
using System;
using System.Linq;
using Dalrozo.Data.Models.Configuration;
using Dalrozo.Data.Services.Configuration;

namespace Dalrozo.Data.Services.Ressources
{
    /// <summary>
    /// Reads agents through the base Service&lt;Agent&gt; helpers (Queries, Set, Context) and adds
    /// role and rights filtering on top.
    /// </summary>
    public class AgentsService : Service<Agent>, IAgentsService
    {
        /// <summary>
        /// The rights service is stored for use by the listing and counting methods; the context
        /// goes to the base class.
        /// </summary>
        public AgentsService(IDbContext dbContext, IDroitsRestrictifsService droitsRestrictifsService) : base(dbContext)
        {
            this.DroitsRestrictifsService = droitsRestrictifsService;
        }

        /// <summary>
        /// Supplies both rights routes used below: GetAuthorizedQuery for the database-side route
        /// and GetAffectations for the in-memory one.
        /// </summary>
        private IDroitsRestrictifsService DroitsRestrictifsService { get; set; }
        /// <summary>
        /// Returns agents with a current PointDeVente_Suite role, ordered by Nom then Prenom,
        /// limited by the point-of-sale restrictive rights. Caracteristiques and Qualification are
        /// included on the result.
        /// </summary>
        public IQueryable<Agent> GetAgentsExecutants(DateTime? upsizeTs)
        {
            // Any non-Oracle database, or Oracle 12, takes the GetAuthorizedQuery route. Only an
            // older Oracle falls through to the in-memory route below.
            if (!this.Context.IsOracle() || this.Context.IsOracle12())
            {
                // The third argument builds the base agent query. The fourth picks the TiersPereId
                // of the first open affectation, ordered by DateDeFin, as the key that links an
                // agent to a rights entry.
                return this.DroitsRestrictifsService.GetAuthorizedQuery(
                    AffectationType.PointDeVente,
                    upsizeTs,
                    (DateTime? date) =>
                    {
                        // A role row counts only when DateDeDebut <= now and DateDeFin is null or
                        // later than now. For example, a role that ended yesterday drops the agent
                        // even if Actif is true.
                        var query = this.Queries(upsizeTs)
                            .AsNoTracking()
                            .Join(
                                this.Set<TiersRole>(),
                                t => t.Id,
                                tr => tr.TiersId,
                                (t, tr) => new { t = t, tr = tr })
                            .Where(
                                h__TransparentIdentifier0 =>
                                (int) h__TransparentIdentifier0.tr.RoleId == (int) RoleType.PointDeVente_Suite &&
                                h__TransparentIdentifier0.tr.DateDeDebut <= DateTime.Now &&
                                (h__TransparentIdentifier0.tr.DateDeFin == null ||
                                 h__TransparentIdentifier0.tr.DateDeFin > DateTime.Now) &&
                                h__TransparentIdentifier0.t.Actif)
                            .OrderBy(h__TransparentIdentifier0 => h__TransparentIdentifier0.t.Nom)
                            .ThenBy(h__TransparentIdentifier0 => h__TransparentIdentifier0.t.Prenom)
                            .Select(h__TransparentIdentifier0 => h__TransparentIdentifier0.t);
                        // Keeps only agents with at least one affectation that is still open. An
                        // agent with one affectation ending last month and another with DateDeFin
                        // null stays; one whose only affectation has ended is dropped. This keeps
                        // the key selector from dereferencing a missing affectation.
                        return query
                            .Include((a) => a.Caracteristiques)
                            .Include((a) => a.Affectations)
                            .Include((a) => a.Qualification)
                            .Where((a) =>
                                a.Affectations.OrderBy(paf => paf.DateDeFin)
                                    .FirstOrDefault(paf => paf.DateDeFin == null || paf.DateDeFin > DateTime.Now) !=
                                null
                            );
                    },
                    t => t.Affectations.OrderBy(paf => paf.DateDeFin)
                        .FirstOrDefault(paf => paf.DateDeFin == null || paf.DateDeFin > DateTime.Now)
                        .TiersPereId);
            }

            // Older Oracle route: same role filter and ordering as above, but run as a plain
            // query.
            var q1 = this.Queries(upsizeTs)
                .AsNoTracking()
                .Join(
                    this.Set<TiersRole>(),
                    t => t.Id,
                    tr => tr.TiersId,
                    (t, tr) => new { t = t, tr = tr })
                .Where(
                    h__TransparentIdentifier0 =>
                    (int) h__TransparentIdentifier0.tr.RoleId == (int) RoleType.PointDeVente_Suite &&
                    h__TransparentIdentifier0.tr.DateDeDebut <= DateTime.Now &&
                    (h__TransparentIdentifier0.tr.DateDeFin == null ||
                     h__TransparentIdentifier0.tr.DateDeFin > DateTime.Now)
                    && h__TransparentIdentifier0.t.Actif)
                .OrderBy(h__TransparentIdentifier0 => h__TransparentIdentifier0.t.Nom)
                .ThenBy(h__TransparentIdentifier0 => h__TransparentIdentifier0.t.Prenom)
                .Select(h__TransparentIdentifier0 => h__TransparentIdentifier0.t);
            // ToList runs the query with Affectations loaded, so AffectationCourante can be read
            // in memory by the join below.
            var list1 = q1.Include((a) => a.Affectations).ToList().AsQueryable();
            // Loads every point-of-sale rights entry for upsizeTs; the null second argument is
            // passed as shown.
            var drs = DroitsRestrictifsService.GetAffectations(AffectationType.PointDeVente,
                        null, upsizeTs).AsNoTracking().ToList();
            IQueryable<Agent> query1;
            // An empty rights list means no restriction applies, so all loaded agents are
            // returned.
            if (drs.Count <= 0)
            {
                query1 = list1;
            }
            else
            {
                var ut = drs.AsQueryable();
                // In-memory join: an agent is kept when the TiersPereId of its AffectationCourante
                // equals a rights entry's AffectationId. An agent matching two entries appears
                // twice. The ordering is reapplied because the join result is not guaranteed to
                // keep it.
                query1 = list1.Join(ut, t => t.AffectationCourante.TiersPereId, dr => dr.AffectationId,
                    (t, dr) => new { t = t, dr = dr }).OrderBy(h__TransparentIdentifier0 => h__TransparentIdentifier0.t.Nom)
                    .ThenBy(h__TransparentIdentifier0 => h__TransparentIdentifier0.t.Prenom)
                    .Select(h__TransparentIdentifier0 => h__TransparentIdentifier0.t);
            }

            // Here the includes are applied to a query over objects that are already loaded, not
            // to a database query.
            return query1.Include((a) => a.Caracteristiques).Include((a) => a.Qualification);
        }

        /// <summary>
        /// Returns every agent with a current PointDeVente_Suite role, without restrictive-rights
        /// filtering or the upsizeTs-based Queries, untracked.
        /// </summary>
        public IQueryable<Agent> GetAgentsForSynchro()
        {
            // Initialize(false) is called on the context before the agent set is read.
            Context.Initialize(false);

            // Loads each agent's affectations, the TiersPere of each one, and that TiersPere's own
            // affectations, plus the agent's TiersRoles, in one query.
            return this.Set<Agent>().Join(
                    this.Set<TiersRole>(),
                    t => t.Id,
                    tr => tr.TiersId,
                    (t, tr) => new { t = t, tr = tr })
                .Where(
                    h__TransparentIdentifier0 =>
                        (int) h__TransparentIdentifier0.tr.RoleId == (int) RoleType.PointDeVente_Suite &&
                        h__TransparentIdentifier0.tr.DateDeDebut <= DateTime.Now &&
                        (h__TransparentIdentifier0.tr.DateDeFin == null ||
                         h__TransparentIdentifier0.tr.DateDeFin > DateTime.Now)
                        && h__TransparentIdentifier0.t.Actif)
                .OrderBy(h__TransparentIdentifier0 => h__TransparentIdentifier0.t.Nom)
                .ThenBy(h__TransparentIdentifier0 => h__TransparentIdentifier0.t.Prenom)
                .Select(h__TransparentIdentifier0 => h__TransparentIdentifier0.t)
                .Include((a) => a.Affectations)
                .Include((a) => a.Affectations.Select(y => y.TiersPere))
                .Include((a) => a.Affectations.Select(y => y.TiersPere.Affectations))
                .Include((a) => a.TiersRoles)
                .AsNoTracking();
        }

        /// <summary>
        /// Counts the agents GetAgentsExecutants would list, but picks its route differently.
        /// PostgreSQL and Oracle 12 use GetAuthorizedQuery, and every other database, including
        /// other non-Oracle ones, takes the in-memory route.
        /// </summary>
        public int GetAgentsExecutantsCount(DateTime? upsizeTs)
        {
            if (Context.IsPostgre())
            { 
                // Only agent ids are fetched, then counted in memory after ToList.
                int count = DroitsRestrictifsService.GetAuthorizedQuery(
                    AffectationType.PointDeVente,
                    upsizeTs,
                    (DateTime? date) =>
                    {
                        var query = this.Queries(upsizeTs)
                            .Join(
                                this.Set<TiersRole>().AsNoTracking(),
                                t => t.Id,
                                tr => tr.TiersId,
                                (t, tr) => new { t = t, tr = tr })
                            .Where(
                                h__TransparentIdentifier0 =>
                                (int)h__TransparentIdentifier0.tr.RoleId == (int)RoleType.PointDeVente_Suite &&
                                h__TransparentIdentifier0.tr.DateDeDebut <= DateTime.Now &&
                                (h__TransparentIdentifier0.tr.DateDeFin == null ||
                                 h__TransparentIdentifier0.tr.DateDeFin > DateTime.Now) &&
                                h__TransparentIdentifier0.t.Actif)
                            .Select(h__TransparentIdentifier0 => h__TransparentIdentifier0.t)
                            .Include((a) => a.Affectations);
                        // AffectationCourante is computed from the included Affectations: it is no
                        // navigation property that EF could include.
                        return query;
                    },
                    t => t.AffectationCourante.TiersPereId).Select(t => t.Id).ToList().AsQueryable().Count();
                return count;

            }
            // Same query as the PostgreSQL branch, but the Count is sent straight to the provider,
            // with no ToList first.
            if (Context.IsOracle12())
            { 
                int count = DroitsRestrictifsService.GetAuthorizedQuery(
                    AffectationType.PointDeVente,
                    upsizeTs,
                    (DateTime? date) =>
                    {
                        var query = this.Queries(upsizeTs)
                            .Join(
                                this.Set<TiersRole>().AsNoTracking(),
                                t => t.Id,
                                tr => tr.TiersId,
                                (t, tr) => new { t = t, tr = tr })
                            .Where(
                                h__TransparentIdentifier0 =>
                                (int)h__TransparentIdentifier0.tr.RoleId == (int)RoleType.PointDeVente_Suite &&
                                h__TransparentIdentifier0.tr.DateDeDebut <= DateTime.Now &&
                                (h__TransparentIdentifier0.tr.DateDeFin == null ||
                                 h__TransparentIdentifier0.tr.DateDeFin > DateTime.Now) &&
                                h__TransparentIdentifier0.t.Actif)
                            .Select(h__TransparentIdentifier0 => h__TransparentIdentifier0.t)
                            .Include((a) => a.Affectations);
                        return query
                            .Include((a) => a.AffectationCourante);
                    },
                    t => t.AffectationCourante.TiersPereId).Select(t => t.Id).Count();
                return count;
            }
            // In-memory route, identical to the older-Oracle branch of GetAgentsExecutants.
            var q1 = this.Queries(upsizeTs)
                .AsNoTracking()
                .Join(
                    this.Set<TiersRole>(),
                    t => t.Id,
                    tr => tr.TiersId,
                    (t, tr) => new { t = t, tr = tr })
                .Where(
                    h__TransparentIdentifier0 =>
                        (int)h__TransparentIdentifier0.tr.RoleId == (int)RoleType.PointDeVente_Suite &&
                        h__TransparentIdentifier0.tr.DateDeDebut <= DateTime.Now &&
                        (h__TransparentIdentifier0.tr.DateDeFin == null ||
                         h__TransparentIdentifier0.tr.DateDeFin > DateTime.Now) &&
                        h__TransparentIdentifier0.t.Actif)
                .OrderBy(h__TransparentIdentifier0 => h__TransparentIdentifier0.t.Nom)
                .ThenBy(h__TransparentIdentifier0 => h__TransparentIdentifier0.t.Prenom)
                .Select(h__TransparentIdentifier0 => h__TransparentIdentifier0.t);
            var list1 = q1.Include((a) => a.Affectations).ToList().AsQueryable();
            var drs = DroitsRestrictifsService.GetAffectations(AffectationType.PointDeVente,
                        null, upsizeTs).AsNoTracking().ToList();
            IQueryable<Agent> query1;
            // With no rights entries the count covers all loaded agents. Otherwise it counts join
            // rows, so an agent matching two entries is counted twice.
            if (drs.Count <= 0)
            {
                query1 = list1;
            }
            else
            {
                var ut = drs.AsQueryable();
                query1 = list1.Join(ut, t => t.AffectationCourante.TiersPereId, dr => dr.AffectationId,
                    (t, dr) => new { t = t, dr = dr }).OrderBy(h__TransparentIdentifier0 => h__TransparentIdentifier0.t.Nom)
                    .ThenBy(h__TransparentIdentifier0 => h__TransparentIdentifier0.t.Prenom)
                    .Select(h__TransparentIdentifier0 => h__TransparentIdentifier0.t);
            }

            // query1 already holds loaded objects, so ToList and Count run in memory.
            return query1.ToList().AsQueryable().Select(t => t.Id).Count();
        }
    }
}
