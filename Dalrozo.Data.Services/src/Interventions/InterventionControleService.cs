/*
 * Persists and reads control records that link a Controle to an intervention-patrimoine row, and
 * exports them with their bon numbers. Adding a record goes through OnAdded, which fills in the
 * patrimoine row, the meter reading and the Controle. It then either detaches the record when its
 * Controle is missing or exhausted, or updates the Controle's last and next control info.
 * OnAfterAdded then points the Controle at the new record and saves. Several reads bracket their
 * queries between Context.Initialize(false) and Context.Initialize(true), and new reads through
 * related services should keep that pairing.
 */
#region Imports

using Dalrozo.Data.DTOs.Interventions;
using Dalrozo.Data.Models.Interventions;
using Dalrozo.Data.Models.ParcAuto;
using Dalrozo.Data.Models.Patrimoine;
using Dalrozo.Data.Services.Configuration;
using Dalrozo.Data.Services.ParcAuto;
using Dalrozo.Data.Services.Patrimoine;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Linq.Expressions;

#endregion

namespace Dalrozo.Data.Services.Interventions
{
    public class InterventionControleService : Service<InterventionControle>, IInterventionControleService, ISupportUtilisateursService
    {
        #region Ctor

        public InterventionControleService(IDbContext dbContext, IControlesService controlesService, IInterventionPatrimoineService interventionPatrimoineService, IOrdresDeReparationService ordresDeReparationService, IInterventionService interventionService, IPatrimoineService patrimoineService, IUtilisateursService utilisateursService) : base(dbContext)
        {
            ControlesService = controlesService;
            InterventionPatrimoineService = interventionPatrimoineService;
            OrdresDeReparationService = ordresDeReparationService;
            InterventionService = interventionService;
            PatrimoineService = patrimoineService;
            UtilisateursService = utilisateursService;
        }

        #endregion

        #region Injected services

        private IControlesService ControlesService { get; set; }

        private IInterventionPatrimoineService InterventionPatrimoineService { get; set; }

        private IOrdresDeReparationService OrdresDeReparationService { get; set; }

        private IInterventionService InterventionService { get; set; }

        private IPatrimoineService PatrimoineService { get; set; }

        #endregion

        #region Properties

        public IUtilisateursService UtilisateursService { get; private set; }

        #region Override

        /// <summary>
        /// On PostgreSQL the rows are loaded into memory before being returned, so any LINQ a
        /// caller chains afterwards runs in memory rather than in the database. With a timestamp,
        /// the filter built by GetExpression is applied to the database query before ToList. Other
        /// providers use the base query unchanged.
        /// </summary>
        public override IQueryable<InterventionControle> Queries(DateTime? upsizeTs)
        {
            if (Context.IsPostgre())
            {
                var postgreds = Set();
                if (!upsizeTs.HasValue)
                {
                    return postgreds.ToList().AsQueryable();
                }

                var type = typeof(InterventionControle);
                var parameter = Expression.Parameter(type);
                return postgreds.Where(Expression.Lambda<Func<InterventionControle, bool>>(GetExpression(new List<Type>(), null, type, parameter, Expression.Constant(upsizeTs.Value)), parameter)).ToList().AsQueryable();
            }

            return base.Queries(upsizeTs);
        }

        public override void OnAdded(InterventionControle entity)
        {
            base.OnAdded(entity);

            // The navigation may be unset when only the foreign key was assigned, so the row is
            // loaded by InterventionPatrimoineId; it stays null if none matches.
            if(entity.InterventionPatrimoine == null)
            {
                entity.InterventionPatrimoine = InterventionPatrimoineService.Queries().FirstOrDefault(ipa => ipa.Id == entity.InterventionPatrimoineId);
            }

            // The meter reading is copied only when the patrimoine row refers to a repair order.
            // When it refers to an intervention or a tache instead, CompteurControle keeps
            // whatever value the caller set.
            if(entity.InterventionPatrimoine != null && entity.InterventionPatrimoine.OrdreDeReparationId is not null)
            {
                Context.Initialize(false);
                var ora = OrdresDeReparationService.Queries().FirstOrDefault(or => or.Id == entity.InterventionPatrimoine.OrdreDeReparationId);
                Context.Initialize(true);

                if (ora != null)
                {
                    entity.CompteurControle = ora.Compteur;
                }
            }

            if(entity.Controle == null)
            {
                entity.Controle = ControlesService.Queries().FirstOrDefault(c => c.Id == entity.ControleId);
            }

            // Detaching removes the added record from the context, so it is not inserted on save,
            // and the Controle is left untouched. Example: NbOccurrenceMaxi 3 and
            // NbControlesEffectues 3 gives 3 >= 3, so the record is detached; with 2 it is kept.
            if ((entity.Controle == null) || (entity.Controle.NbControlesEffectues >= entity.Controle.NbOccurrenceMaxi))
            {
                ((DbContext)Context).Entry(entity).State = System.Data.Entity.EntityState.Detached;
                return;
            }

            // Both updates run only after the guard above, so a missing or exhausted Controle
            // never has either one applied.
            ControlesService.UpdateInfoDernierControle(entity.Controle, entity);
            ControlesService.UpdateInfoProchaineControle(entity.Controle);
        }

        public override void OnAfterAdded(InterventionControle entity)
        {
            base.OnAfterAdded(entity);

            // The Controle is pointed at this record's Id only once the add has completed.
            // SaveChanges then persists that link, and it is called even when there is no
            // Controle.
            if (entity.Controle != null)
            {
                entity.Controle.DernierInterventionControleId = entity.Id;
            }

            Context.SaveChanges();

        }

        #endregion

        #endregion

        #region Method

        /// <summary>
        /// Loads the whole table, each record with its Controle, into memory. The returned entities
        /// are untracked, so changes made to them are not saved through this context.
        /// </summary>
        public IQueryable<InterventionControle> GetInterventionControleLightList()
        {
            Context.Initialize(false);
            var result = Set().Include(ic => ic.Controle).AsNoTracking().ToList().AsQueryable();
            Context.Initialize(true);

           return result;
        }

        /// <summary>
        /// Returns null when no record has the id.
        /// </summary>
        public InterventionControle GetInterventionControleLightById(int id)
        {
            Context.Initialize(false);
            var result = Set().Include(ic => ic.Controle).AsNoTracking().FirstOrDefault(ic => ic.Id == id);
            Context.Initialize(true);

            return result;
        }

        /// <summary>
        /// Each non-null criterion adds one more condition, and all of them must hold. Every
        /// condition is applied before ToList, so it runs in the query; with every argument null,
        /// all records come back. Example: tacheId 5 and patrimoineId 12 keep only records whose
        /// patrimoine row has tache 5 and whose Controle belongs to patrimoine 12.
        /// </summary>
        public IQueryable<InterventionControle> GetByCriteres(
        int? interventionPatrimoineId, int? interventionId,int? tacheId, int? patrimoineId, int? modeleControleId)
        {
            Context.Initialize(false);
            var LightList = Set().Include(ic => ic.Controle).AsNoTracking();

            if (interventionPatrimoineId is not null)
            {
                LightList = LightList.Where(ic => ic.InterventionPatrimoineId == (int)interventionPatrimoineId);
            }

            if (interventionId is not null)
            {
                LightList = LightList.Where(ic => ic.InterventionPatrimoine.InterventionId != null
                                             && ic.InterventionPatrimoine.InterventionId == (int)interventionId);
            }

            if (tacheId is not null)
            {
                LightList = LightList.Where(ic => ic.InterventionPatrimoine.TacheId != null
                                             && ic.InterventionPatrimoine.TacheId == (int)tacheId);
            }

            if (patrimoineId is not null)
            {
                LightList = LightList.Where(ic => ic.Controle.PatrimoineId == (int)patrimoineId);
            }

            if (modeleControleId is not null)
            {
                LightList = LightList.Where(ic => ic.Controle.ModeleControleId == (int)modeleControleId);
            }


            //converted en liste car le  .Include(ic => ic.Controle) ne fonctionne pas.
            LightList = LightList.ToList().AsQueryable();
            Context.Initialize(true);

            return LightList;
        }

        /// <summary>
        /// Builds the flat export rows. The patrimoine rows covered are those passed in plus every
        /// stored row on a patrimoine listed in paIds, and each control on one of them is paired
        /// with a bon number. Every table involved is read fully into memory and joined there.
        /// </summary>
        public InterventionControleDalrozoDb[] GetInterventionControlesForDalrozoDb(List<InterventionPatrimoine> listIpa, List<int> paIds)
        {
            Context.Initialize(false);

            var IpaToConvert = (from ipas in Set<InterventionPatrimoine>().AsNoTracking().ToList()
                                join pa in paIds on ipas.PatrimoineId equals (int?)pa
                                select ipas).Union(listIpa).ToList();

            // Each patrimoine row can yield up to three numbers, one from its repair order, one
            // from its intervention and one from its tache, for each source that is set and found.
            var IpaOrNumbers = from orvs in Set<OrdreDeReparation>().AsNoTracking().ToList()
                               join ipaor in IpaToConvert.Where(x => x.OrdreDeReparationId is not null) on orvs.Id equals ipaor.OrdreDeReparationId
                               select new IpaNumeroBon
                               {
                                   Id = ipaor.Id,
                                   NumeroBon = orvs.Numero
                               };

            var IpaIncNumbers = from ints in Set<Intervention>().AsNoTracking().ToList()
                                join ipaint in IpaToConvert.Where(x => x.InterventionId is not null) on ints.Id equals ipaint.InterventionId
                                select new IpaNumeroBon
                                {
                                    Id = ipaint.Id,
                                    NumeroBon = ints.Numero
                                };

            var IpaTacNumbers = from tas in Set<Tache>().AsNoTracking().ToList()
                                join ipata in IpaToConvert.Where(x => x.TacheId is not null) on tas.Id equals ipata.TacheId
                                select new IpaNumeroBon
                                {
                                    Id = ipata.Id,
                                    NumeroBon = tas.Numero
                                };

            // Only controls on these passed-in rows keep their InterventionPatrimoineId in the
            // output; a control reached only through paIds gets null. Example: listIpa holds row 7
            // and paIds brings in row 9, so a control on row 9 is exported with a null id but
            // still carries its bon number.
            var listIpaIds = (from ipa in listIpa
                              select ipa.Id).ToList();


            // Repair-order numbers come first, then intervention, then tache. IpaNumeroBon defines
            // no equality of its own, so Union keeps every entry.
            var NumbersAll = IpaOrNumbers.Union(IpaIncNumbers).Union(IpaTacNumbers).ToList();

            // Controls whose patrimoine row has no number drop out of the inner join. A row
            // reached twice, or one with several numbers, gives several rows per control, and
            // grouping by Id keeps the first. Joins and grouping keep source order, so the kept
            // number is the repair order's when present, then the intervention's, then the
            // tache's.
            var result = from a in Set().AsNoTracking().ToList().Join(IpaToConvert, ICS => ICS.InterventionPatrimoineId, IPAS => IPAS.Id, (ICS, IPAS) => new
            {
                ICS,
                IPAS
            }).Join(NumbersAll, a => a.ICS.InterventionPatrimoineId, Numeros => Numeros.Id, (a, Numeros) => new InterventionControleDalrozoDb
            {
                Id = a.ICS.Id,
                TimeStamp = a.ICS.TimeStamp,
                Date = a.ICS.Date,
                EtatControleId = a.ICS.EtatControleId,
                InterventionPatrimoineId = (listIpaIds.Contains(a.ICS.InterventionPatrimoineId)) ? a.ICS.InterventionPatrimoineId : null,
                Commentaires = a.ICS.Commentaires,
                CompteurControle = a.ICS.CompteurControle,
                ControleId = a.ICS.ControleId,
                NumeroBon = Numeros.NumeroBon
            })
                         group a by a.Id into y
                         select y.First();

            return result.ToArray();
        }

        /// <summary>
        /// The repair order takes precedence, and the intervention is read only when no repair
        /// order id is set. A set id whose order is not found therefore returns null. Taches are
        /// not consulted here.
        /// </summary>
        public string GetNumeroBonAssocie(InterventionControle entity)
        {
            var ipa = entity.InterventionPatrimoine ?? InterventionPatrimoineService.Queries().AsNoTracking().FirstOrDefault(ipa => ipa.Id == entity.InterventionPatrimoineId);
            if (ipa is not null)
            {
                if (ipa.OrdreDeReparationId is not null)
                {
                    Context.Initialize(false);
                    var orv = OrdresDeReparationService.Queries().AsNoTracking().FirstOrDefault(or => or.Id == ipa.OrdreDeReparationId);
                    Context.Initialize(true);

                    if (orv is not null)
                    {
                        return orv.Numero;
                    }
                }
                else if (ipa.InterventionId is not null)
                {
                    Context.Initialize(false);
                    var intv = InterventionService.Queries().AsNoTracking().FirstOrDefault(i => i.Id == ipa.InterventionId);
                    Context.Initialize(true);

                    if (intv is not null)
                    {
                        return intv.Numero;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Formats the patrimoine as its label followed by its number in parentheses, for example
        /// "Pump (P-01)". Returns null when the patrimoine row or its patrimoine cannot be found.
        /// </summary>
        public string GetLibellePatrimoineAssocie(InterventionControle entity)
        {
            var ipa = entity.InterventionPatrimoine ?? InterventionPatrimoineService.Queries().AsNoTracking().FirstOrDefault(ipa => ipa.Id == entity.InterventionPatrimoineId);
            if (ipa is not null)
            {
                var pat = ipa.Patrimoine;
                if(pat is null)
                {
                    Context.Initialize(false);
                    pat = PatrimoineService.Queries().FirstOrDefault(p => p.Id == ipa.PatrimoineId);
                    Context.Initialize(true);
                }
                if(pat is not null)
                {
                    return $"{pat.Libelle} ({pat.NumeroPatrimoine1})";
                }
            }
            return null;
        }

        /// <summary>
        /// Pairs a patrimoine row id with a bon number found for it; used only inside the export.
        /// </summary>
        private class IpaNumeroBon
        {
            public int Id { get; set; }
            public string NumeroBon { get; set; }
        }
        #endregion
    }
}
