/*
 * Reads Controle records without change tracking, filtered by id or by patrimoine, and updates a
 * control's last and next inspection fields. Most public reads wrap their work in
 * Context.Initialize() and Context.Initialize(true), running the query to a list before the second
 * call. The next due date and counter come from the injected periodicite service. The two Update
 * methods only change the passed object; saving is left to the caller.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dalrozo.Data.DTOs.Patrimoine;
using Dalrozo.Data.Models.Patrimoine;

namespace Dalrozo.Data.Services.Interventions
{
    public class ControlesService : Service<Controle>, IControlesService
    {
        #region Initialization

        public ControlesService(IDbContext dbContext, IPeriodiciteService periodiciteService) : base(dbContext)
        {
            PeriodiciteService = periodiciteService;
        }

        private IPeriodiciteService PeriodiciteService { get; set; }
        #endregion Initialization

        #region Methode(s)

        public IQueryable<Controle> GetControlesByIds(IEnumerable<int> Ids, DateTime? upsizeTs = null)
        {
            Context.Initialize();
            var queriesRetrieved = Queries(upsizeTs).AsNoTracking();
            // A null or empty Ids skips the filter, so every control (limited only by upsizeTs) is
            // returned.
            if (Ids != null && Ids.Count() > 0)
            {
                queriesRetrieved = queriesRetrieved.Where(c => Ids.Contains(c.Id));
            }
            // The query runs here, before the context is switched back by Initialize(true), and
            // the result is wrapped as an in-memory queryable.
            var returQueries = queriesRetrieved.ToList().AsQueryable();
            Context.Initialize(true);
            return returQueries;
        }

        public IEnumerable<int> GetControlesIds(DateTime? upsizeTs = null)
        {
            Context.Initialize();
            // The ids come back sorted ascending.
            var Ids = Queries(upsizeTs).AsNoTracking().OrderBy(i => i.Id).Select(x => x.Id).ToList();
            Context.Initialize(true);
            return Ids;
        }

        private IQueryable<Controle> GetControlesByPatrimoine(List<Models.Patrimoine.Patrimoine> homs)
        {
            // Both branches load every control and join to homs in memory on PatrimoineId. The
            // PostgreSQL branch queries again and builds the list at once; the other returns a
            // deferred join over the list already loaded.
            List<Controle> cts = Queries().AsNoTracking().ToList();

            if (!Context.IsPostgre())
            {
                return (from cts1 in cts
                        join hom in homs on cts1.PatrimoineId equals hom.Id
                        select cts1).AsQueryable();
            }
            return (from cts1 in Queries().AsNoTracking().ToList()
                    join hom in homs on cts1.PatrimoineId equals hom.Id
                    select cts1).ToList().AsQueryable();
        }

        public IQueryable<Controle> GetControlesByPatrimoineIds(List<int> paIds)
        {
            // Periodicite1 and Periodicite2 are loaded with each control. The join yields one row
            // per match, so paIds [5, 5] returns a control with PatrimoineId 5 twice.
            List<Controle> cts = Queries().AsNoTracking().Include(c => c.Periodicite1).Include(c => c.Periodicite2).ToList();

            if (!Context.IsPostgre())
            {
                return (from cts1 in cts
                        join pa in paIds on cts1.PatrimoineId equals pa
                        select cts1).AsQueryable();
            }
            return (from cts1 in cts.ToList()
                    join pa in paIds on cts1.PatrimoineId equals pa
                    select cts1).ToList().AsQueryable();
        }

        public IQueryable<ControleCB> GetControlesCBByPatrimoineIds(List<Models.Patrimoine.Patrimoine> homs)
        {
            Context.Initialize();
            var controles = GetControlesByPatrimoine(homs);
            // ToList forces the deferred join and projection before Initialize(true) is called.
            var ctsCB = controles.Select(c => new ControleCB
            {
                Id = c.Id,
                ModeleControleId = c.ModeleControleId,
                PatrimoineId = c.PatrimoineId,
                NbControlesEffectues = c.NbControlesEffectues,
                NbOccurenceMaxi = c.NbOccurrenceMaxi
            }).ToList().AsQueryable();
            Context.Initialize(true);
            return ctsCB;
        }
        public List<Controle> GetControlesForDalrozoDb(List<int> paIds)
        {
            Context.Initialize();
            // Results are sorted by ControlePereId.
            var Controles = GetControlesByPatrimoineIds(paIds).OrderBy(x => x.ControlePereId).ToList();
            Context.Initialize(true);
            return Controles;
        }

        public void UpdateInfoDernierControle(Controle controle, InterventionControle interventionControle)
        {

            // Copies the counter reading and date of the intervention and adds one to the count
            // done; nothing is saved here.
            controle.CompteurDernierControle = interventionControle.CompteurControle;
            controle.DateDernierControle = interventionControle.Date;
            controle.NbControlesEffectues++;
        }

        public void UpdateInfoProchaineControle(Controle controle)
        {

            // A null from the service leaves the stored date unchanged rather than clearing it;
            // the counter below follows the same rule.
            DateTime? dateProchainControle = PeriodiciteService.GetNextEcheance(controle);
            if (dateProchainControle != null)
            {
                controle.DateProchainControle = dateProchainControle;
            }

            int? compteurProchainControle = PeriodiciteService.GetNextMeter(controle);
            if (compteurProchainControle != null)
            {
                controle.CompteurProchainControle = compteurProchainControle;
            }
        }

        public Controle GetByIdAsNoTracking(int id)
        {
            Context.Initialize();
            var controle = Queries().AsNoTracking().FirstOrDefault(c => c.Id == id);
            Context.Initialize(true);
            return controle;
        }

        public bool IsNbMaxOccurrenceAtteint(int controleId)
        {
            Controle controle = GetByIdAsNoTracking(controleId);
            if (controle != null)
            {
                if (controle.NbOccurrenceMaxi != null)
                {
                    // True only when the control exists, has a maximum and the count has reached
                    // it: maximum 3 with 3 done gives true, a null maximum or unknown id gives
                    // false.
                    if (controle.NbControlesEffectues >= controle.NbOccurrenceMaxi)
                    {
                        return true;
                    }
                }
            }
            return false;
        }
        #endregion Methode(s)
    }
}
